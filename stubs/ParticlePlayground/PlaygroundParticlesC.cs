// Stands in for Particle Playground (the particle effect asset): a small replacement written from
// the client's calls. The effect is drawn by the renderer, which is not rebuilt, so the component
// only keeps the values the client sets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground
{
    /// <summary>A particle system; keeps its sources, particle count and lifetime.</summary>
    public class PlaygroundParticlesC : MonoBehaviour
    {
        /// <summary>The transforms the particles are emitted from.</summary>
        public List<PlaygroundTransformC> sourceTransforms = new List<PlaygroundTransformC>();

        /// <summary>The number of particles.</summary>
        public int particleCount;

        /// <summary>The lifetime of a particle in seconds.</summary>
        public float lifetime;
    }

    /// <summary>A source transform of a particle system.</summary>
    [Serializable]
    public class PlaygroundTransformC
    {
        /// <summary>The transform.</summary>
        public Transform transform;
    }
}
