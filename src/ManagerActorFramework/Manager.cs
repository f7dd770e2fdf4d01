using System;
using System.Collections.Generic;

namespace ManagerActorFramework
{
    /// <summary>
    /// Base of every manager: an event bus its actors push into and other objects subscribe to.
    /// It neither destroys duplicates nor keeps itself across scenes, because it also sits on
    /// per-object components such as CharacterManager.
    /// </summary>
    public class Manager<T> : MonoBehaviorHelper<T> where T : Manager<T>
    {
        private readonly Dictionary<ManagerEvents, List<Action<object[]>>> _subscribers = new Dictionary<ManagerEvents, List<Action<object[]>>>();

        #region METHODS

        public void Subscribe(ManagerEvents managerEvent, Action<object[]> callback)
        {
            if (!_subscribers.TryGetValue(managerEvent, out var callbacks))
            {
                callbacks = new List<Action<object[]>>();
                _subscribers.Add(managerEvent, callbacks);
            }
            callbacks.Add(callback);
        }

        public void Unsubscribe(ManagerEvents managerEvent, Action<object[]> callback)
        {
            if (_subscribers.TryGetValue(managerEvent, out var callbacks))
            {
                callbacks.Remove(callback);
            }
        }

        /// <summary>
        /// Calls a copy of the subscriber list, so a handler may subscribe or unsubscribe while it
        /// runs. Handlers of objects destroyed with their scene are skipped: a manager kept across
        /// scenes still holds them.
        /// </summary>
        protected void Publish(ManagerEvents managerEvent, params object[] args)
        {
            if (_subscribers.TryGetValue(managerEvent, out var callbacks))
            {
                foreach (var callback in callbacks.ToArray())
                {
                    if (callback.Target is UnityEngine.Object owner && owner == null)
                    {
                        continue;
                    }
                    callback(args);
                }
            }
        }

        /// <summary>
        /// Decides whether an event pushed by an actor is published; true lets it through.
        /// </summary>
        public virtual bool OnPull(ManagerEvents managerEvent, object[] args)
        {
            return true;
        }

        internal void Pull(ManagerEvents managerEvent, object[] args)
        {
            if (OnPull(managerEvent, args))
            {
                Publish(managerEvent, args);
            }
        }

        protected void DestroyManager()
        {
            Destroy(this);
        }

        #endregion
    }
}
