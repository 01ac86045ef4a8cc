/*
 * Base component for pooled objects: the pool calls Initialize when handing an instance out and
 * Release after deactivating it. Release forwards to OnReleaseAction, and Unity's particle-stopped
 * message forwards to onParticleSystemStoppedAction.
 */
using System;
using UnityEngine;

namespace ObdaNia.Pool
{
    public class PoolMonoBehaviour : MonoBehaviour, IPoolObjectEventHandler
    {
        [HideInInspector]
        public int poolObjectsKey = -1;
        [HideInInspector]
        public string poolObjectLabel = "";

        public Action OnReleaseAction;
        public Action onParticleSystemStoppedAction;

        public virtual void Initialize()
        {

        }

        public virtual void Release()
        {
            OnReleaseAction?.Invoke();
        }

        /// <summary>
        /// Unity sends this when a particle system on this object stops with its stop action set to
        /// Callback.
        /// </summary>
        void OnParticleSystemStopped()
        {
            onParticleSystemStoppedAction?.Invoke();
        }
    }
}
