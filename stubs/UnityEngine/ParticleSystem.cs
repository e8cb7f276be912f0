// Stand-in for Unity's UnityEngine.ParticleSystem: emits nothing. It plays when its object becomes active
// (playOnAwake) or on Play; a non-looping system stops after its duration (scaled time) and then runs its stop
// action (Disable deactivates the object, Destroy destroys it), which is how pooled effects come back.
// The emission module's bursts are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopAction
    {
        None = 0,
        Disable = 1,
        Destroy = 2
    }

    public sealed class ParticleSystem : Component
    {
        // Main module settings, by their serialized names (Unity's defaults).
        [SerializeField]
        private float m_Duration = 5f;
        [SerializeField]
        private bool m_Looping = true;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        [SerializeField]
        private ParticleSystemStopAction m_StopAction = ParticleSystemStopAction.None;

        private List<Burst> bursts = new List<Burst>();

        private bool playing;
        // Counts plays and stops, so an end scheduled by an earlier play is ignored.
        private int playCount;

        public bool isPlaying
        {
            get { return playing; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            if (this == null || !gameObject.activeInHierarchy)
            {
                return;
            }
            playing = true;
            int thisPlay = ++playCount;
            if (!m_Looping)
            {
                StandIn.ScheduleScaled(Mathf.Max(0f, m_Duration), () =>
                {
                    if (this != null && playCount == thisPlay)
                    {
                        Stop();
                    }
                });
            }
        }

        // Stops and runs the stop action.
        public void Stop()
        {
            if (!playing)
            {
                return;
            }
            playing = false;
            playCount++;
            if (m_StopAction == ParticleSystemStopAction.Disable)
            {
                gameObject.SetActive(false);
            }
            else if (m_StopAction == ParticleSystemStopAction.Destroy)
            {
                Destroy(gameObject);
            }
        }

        // Unity plays a playOnAwake system when its object becomes active and clears it when it goes inactive.
        private void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            playing = false;
            playCount++;
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.m_Duration; }
                set { system.m_Duration = value; }
            }

            public ParticleSystemStopAction stopAction
            {
                get { return system.m_StopAction; }
                set { system.m_StopAction = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            // Sets the burst at index (the list grows to hold it).
            public void SetBurst(int index, Burst burst)
            {
                List<Burst> list = new List<Burst>(system.bursts);
                while (list.Count <= index)
                {
                    list.Add(new Burst(0f, 0f));
                }
                list[index] = burst;
                system.bursts = list;
            }
        }

        public struct Burst
        {
            public Burst(float _time, short _count) : this(_time, (MinMaxCurve)_count)
            {
            }

            public Burst(float _time, MinMaxCurve _count)
            {
                time = _time;
                count = _count;
            }

            public float time { get; set; }
            public MinMaxCurve count { get; set; }
        }

        // A constant value only.
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
