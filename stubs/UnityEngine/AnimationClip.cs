// Stand-in for Unity's UnityEngine.AnimationClip and RuntimeAnimatorController: placeholder art; a controller
// lists its clips (name and length), none unless a builder adds them.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public AnimationClip()
        {
        }

        // Seconds.
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        // Stand-in-only: the clips, as a builder or the data lists them.
        public List<AnimationClip> clips = new List<AnimationClip>();

        public RuntimeAnimatorController()
        {
        }

        public AnimationClip[] animationClips
        {
            get { return clips.ToArray(); }
        }
    }
}
