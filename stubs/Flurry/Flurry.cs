// Stand-in for the Flurry analytics plugin: MonoSingleton<T> and Flurry, which records the events logged.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }

    public sealed class Flurry : MonoSingleton<Flurry>
    {
        public class LoggedEvent
        {
            public string name;
            public Dictionary<string, string> parameters;
        }

        // Stand-in only: every event logged, in order.
        public readonly List<LoggedEvent> loggedEvents = new List<LoggedEvent>();

        public EventRecordStatus LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            // Always returns Recorded and sends nothing, unlike the Flurry SDK, which uploads
            // logged events to Flurry's servers.
            loggedEvents.Add(new LoggedEvent { name = eventName, parameters = new Dictionary<string, string>(parameters) });
            return EventRecordStatus.Recorded;
        }
    }
}
