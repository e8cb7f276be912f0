// Stand-in for Unity's UnityEngine.Audio.AudioMixer: exposed parameters kept by name (plays nothing).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        // Blank placeholder mixer (the audio service or the loader makes one).
        public AudioMixer()
        {
        }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        // False for a parameter never set (Unity: not exposed).
        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
