// Stand-in for Unity's UnityEngine.Audio.AudioMixer: a blank placeholder (plays nothing).
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // Blank placeholder mixer (the audio service or the loader makes one).
        public AudioMixer()
        {
        }
    }
}
