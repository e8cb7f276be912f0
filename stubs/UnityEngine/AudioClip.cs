// Stand-in for Unity's UnityEngine.AudioClip: blank placeholder sound (no samples); length 0 unless the audio
// stand-in or the data gives one.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Blank placeholder (Unity makes clips with AudioClip.Create; the loader makes one for an art path).
        public AudioClip()
        {
        }

        // Seconds.
        public float length { get; internal set; }
    }
}
