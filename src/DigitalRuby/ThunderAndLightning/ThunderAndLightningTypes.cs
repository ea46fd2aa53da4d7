/*
 * Supporting types for lightning effects: a particle-collision callback interface, a
 * quality-setting choice, and serializable minimum/maximum ranges for floats and integers.
 */
using System;
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public interface ICollisionHandler
    {
        void HandleCollision(GameObject obj, ParticleCollisionEvent[] collision, int collisionCount);
    }

    public enum LightningBoltQualitySetting
    {
        UseScript,
        LimitToQualitySetting
    }

    [Serializable]
    public struct RangeOfFloats
    {
        /// <summary>
        /// Nothing here keeps Minimum at or below Maximum.
        /// </summary>
        public float Minimum;
        public float Maximum;
    }

    [Serializable]
    public struct RangeOfIntegers
    {
        public int Minimum;
        public int Maximum;
    }
}
