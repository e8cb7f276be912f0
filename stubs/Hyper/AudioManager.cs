// Stand-in for the maker's SDK audio device, Hyper.AudioManager: plays nothing; remembers each track's volume
// (0 dB until set).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Hyper
{
    public static class AudioManager
    {
        // Volume in dB by track (the game's ACollectionGroup); fades are applied at once.
        private static readonly Dictionary<Enum, float> trackVolumes = new Dictionary<Enum, float>();
        private static AudioMixer mixer;

        static AudioManager()
        {
            StandIn.OnReset += () =>
            {
                trackVolumes.Clear();
                mixer = null;
                MusicCollection.Clear();
            };
        }

        // A blank placeholder mixer, made on first use.
        public static AudioMixer Mixer
        {
            get
            {
                if (mixer == null)
                {
                    mixer = new AudioMixer();
                    mixer.name = "Mixer";
                }
                return mixer;
            }
        }

        public static void PlaySoundFromCollection(Enum type)
        {
        }

        public static void PlayMusic(string name, float fadeTime)
        {
        }

        public static void StopMusic(float fadeTime)
        {
        }

        public static void SetVolumeLevelForTrack(Enum track, float volume, float fadeTime = 0f)
        {
            trackVolumes[track] = volume;
        }

        public static float GetVolumeForTrack(Enum track)
        {
            float volume;
            return trackVolumes.TryGetValue(track, out volume) ? volume : 0f;
        }

        // The music clips by name: a blank placeholder clip (length 0) per name.
        public static class MusicCollection
        {
            private static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

            public static AudioClip GetMusicByName(string name)
            {
                AudioClip clip;
                if (!clips.TryGetValue(name, out clip) || clip == null)
                {
                    clip = new AudioClip();
                    clip.name = name;
                    clips[name] = clip;
                }
                return clip;
            }

            internal static void Clear()
            {
                clips.Clear();
            }
        }
    }
}
