// Stand-in for Unity's UnityEngine.Input: key states fed by the host through StandIn.HoldKeys.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> heldNext = new HashSet<KeyCode>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        // True in the first frame the key is held.
        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        internal static void Hold(KeyCode[] keys)
        {
            heldNext = new HashSet<KeyCode>(keys ?? new KeyCode[0]);
        }

        // Frame start: the held keys become this frame's state.
        internal static void NextFrame()
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(heldNext);
        }

        internal static void Reset()
        {
            heldNext.Clear();
            held = new HashSet<KeyCode>();
            heldBefore = new HashSet<KeyCode>();
        }
    }
}
