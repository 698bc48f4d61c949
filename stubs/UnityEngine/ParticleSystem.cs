// Stand-in for UnityEngine's ParticleSystem (engine not available here): no particles; it keeps
// the start size and lifetime ranges, which `main` reads and writes through.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);

        public MainModule main { get { return new MainModule(this); } }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve startSize
            {
                get { return system.m_StartSize; }
                set { system.m_StartSize = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return system.m_StartLifetime; }
                set { system.m_StartLifetime = value; }
            }
        }

        /// <summary>Only the constant forms: one value (kept as constantMax, constantMin 0, as Unity) or two.</summary>
        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMin = 0f;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }
        }
    }
}
