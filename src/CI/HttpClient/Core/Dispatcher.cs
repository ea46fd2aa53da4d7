/*
 * Runs actions on Unity's update loop: Enqueue adds them from any thread to one static queue
 * shared by all instances, and each Update drains it under the same lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CI.HttpClient.Core
{
    public class Dispatcher : MonoBehaviour, IDispatcher
    {
        private static readonly Queue<Action> _queue = new Queue<Action>();
        private static readonly object _lock = new object();

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void Update()
        {
            lock (_lock)
            {
                while (_queue.Count > 0)
                {
                    // The lock is held while actions run, so an action that enqueues more work
                    // re-enters the lock, and that work runs in this same frame.
                    _queue.Dequeue().Invoke();
                }
            }
        }

        public void Enqueue(Action action)
        {
            lock (_lock)
            {
                _queue.Enqueue(action);
            }
        }
    }
}
