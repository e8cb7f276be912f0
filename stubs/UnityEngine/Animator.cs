// Stand-in for Unity's UnityEngine.Animator with a placeholder controller: the clips are missing art, so states
// move nothing; each state's animation events (the one part the scripts need) are listed in `events` and sent to
// the GameObject after their delay. Triggers and bools are recorded for tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Stand-in-only: an animation event of the placeholder controller. When `state` is played or triggered (or,
    // for "enter", when the Animator is enabled), `method` is sent to the GameObject `delay` seconds of unscaled
    // time later (0 = next frame).
    [Serializable]
    public class AnimatorEvent
    {
        public string state;
        public string method;
        public float delay;
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        // Matches the state name, with or without its layer ("Base Layer.Sleep").
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(stateName) || string.IsNullOrEmpty(name))
            {
                return false;
            }
            return name == stateName || name.EndsWith("." + stateName, StringComparison.Ordinal);
        }
    }

    public class Animator : Behaviour
    {
        private const string EnterStateName = "enter";

        // Stand-in-only: the clips' animation events.
        public List<AnimatorEvent> events = new List<AnimatorEvent>();

        [SerializeField]
        private RuntimeAnimatorController m_Controller;

        [SerializeField]
        private float m_Speed = 1f;

        // What the scripts asked for, kept with the id of the Animator that recorded it: a copy made by
        // Instantiate starts with none, as a fresh Animator does.
        private int recordOwnerId;
        private string currentState;
        private string lastTrigger;
        private List<string> triggers = new List<string>();
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Stand-in-only: the state last played or triggered (null before any).
        public string CurrentState
        {
            get { OwnRecords(); return currentState; }
        }

        // Stand-in-only: the last trigger set (null before any).
        public string LastTrigger
        {
            get { OwnRecords(); return lastTrigger; }
        }

        // Stand-in-only: every trigger set, in order.
        public List<string> Triggers
        {
            get { OwnRecords(); return triggers; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        // A placeholder controller (no clips) until one is given.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                if (m_Controller == null)
                {
                    m_Controller = new RuntimeAnimatorController();
                }
                return m_Controller;
            }
            set { m_Controller = value; }
        }

        // Stand-in-only: adds an animation event (builders).
        public void AddEvent(string state, string method, float delay = 0f)
        {
            events.Add(new AnimatorEvent { state = state, method = method, delay = delay });
        }

        // The trigger's state becomes the current one and its events are scheduled.
        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            lastTrigger = name;
            GoToState(name);
        }

        public void SetBool(string name, bool value)
        {
            OwnRecords();
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            OwnRecords();
            return bools.TryGetValue(name, out value) && value;
        }

        // Placeholder clips have nothing to blend: layer weights change nothing.
        public void SetLayerWeight(int layerIndex, float weight)
        {
        }

        // The state becomes the current one and its events are scheduled (the layer and start time are ignored).
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            GoToState(stateName);
        }

        // Unity evaluates the animation here; placeholder clips have nothing to evaluate.
        public void Update(float deltaTime)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(CurrentState);
        }

        // Unity enters the default state when the Animator is enabled: the "enter" events.
        private void OnEnable()
        {
            ScheduleEvents(EnterStateName);
        }

        private void OwnRecords()
        {
            if (recordOwnerId == GetInstanceID())
            {
                return;
            }
            recordOwnerId = GetInstanceID();
            currentState = null;
            lastTrigger = null;
            triggers = new List<string>();
            bools = new Dictionary<string, bool>();
        }

        private void GoToState(string state)
        {
            OwnRecords();
            currentState = state;
            ScheduleEvents(state);
        }

        private void ScheduleEvents(string state)
        {
            if (events == null)
            {
                return;
            }
            foreach (AnimatorEvent animatorEvent in events)
            {
                if (animatorEvent == null || animatorEvent.state != state || string.IsNullOrEmpty(animatorEvent.method))
                {
                    continue;
                }
                string method = animatorEvent.method;
                StandIn.Schedule(Mathf.Max(0f, animatorEvent.delay), () => SendEvent(method));
            }
        }

        // Sent only if the Animator is still there, enabled and on an active object.
        private void SendEvent(string method)
        {
            if (this == null || !enabled || gameObject == null || !gameObject.activeInHierarchy)
            {
                return;
            }
            gameObject.SendMessage(method);
        }
    }
}
