// Stand-in for Unity's UnityEngine.AnimationCurve: keys evaluated as Unity does (cubic Hermite, clamped outside the keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        // Kept sorted by time.
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // A copy of the keys; setting replaces them all.
        public Keyframe[] keys
        {
            get => m_Keys.ToArray();
            set
            {
                m_Keys = value != null ? new List<Keyframe>(value) : new List<Keyframe>();
                Sort();
            }
        }

        public int length => m_Keys.Count;

        public Keyframe this[int index] => m_Keys[index];

        // Replaces the key at index (keeping the old time if another key has the new one); returns the key's new index.
        public int MoveKey(int index, Keyframe key)
        {
            for (int i = 0; i < m_Keys.Count; i++)
            {
                if (i != index && m_Keys[i].time == key.time)
                {
                    key.time = m_Keys[index].time;
                    break;
                }
            }
            m_Keys.RemoveAt(index);
            int position = 0;
            while (position < m_Keys.Count && m_Keys[position].time < key.time)
            {
                position++;
            }
            m_Keys.Insert(position, key);
            return position;
        }

        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0)
            {
                return 0f;
            }
            if (count == 1 || time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            if (time >= m_Keys[count - 1].time)
            {
                return m_Keys[count - 1].value;
            }
            int i = 0;
            while (time > m_Keys[i + 1].time)
            {
                i++;
            }
            return Interpolate(m_Keys[i], m_Keys[i + 1], time);
        }

        // Cubic Hermite between two keys from the out tangent of the first and the in tangent of the second;
        // an infinite tangent makes the segment stepped (holds the first value).
        private static float Interpolate(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k1.value;
            }
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
        }

        // Stable insertion sort by time.
        private void Sort()
        {
            List<Keyframe> sorted = new List<Keyframe>();
            foreach (Keyframe k in m_Keys)
            {
                int position = sorted.Count;
                while (position > 0 && sorted[position - 1].time > k.time)
                {
                    position--;
                }
                sorted.Insert(position, k);
            }
            m_Keys = sorted;
        }
    }
}
