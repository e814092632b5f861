using System;
using System.Collections.Generic;

namespace EvtaRio.Library
{
    public class EventCenter<TKey, TData>
    {
        private static readonly Dictionary<TKey, List<Action<TData>>> dictListeners = new Dictionary<TKey, List<Action<TData>>>();

        public static void AddListener(TKey key, Action<TData> listener)
        {
            if (listener == null)
                return;
            List<Action<TData>> listeners;
            if (!dictListeners.TryGetValue(key, out listeners))
            {
                listeners = new List<Action<TData>>();
                dictListeners.Add(key, listeners);
            }
            listeners.Add(listener);
        }

        public static void RemoveListener(TKey key, Action<TData> listener)
        {
            List<Action<TData>> listeners;
            if (listener != null && dictListeners.TryGetValue(key, out listeners))
            {
                listeners.Remove(listener);
            }
        }

        public static void Notify(TKey key, TData data)
        {
            List<Action<TData>> listeners;
            if (!dictListeners.TryGetValue(key, out listeners))
                return;
            // A snapshot: listeners may come and go while it runs; one that left is not called.
            foreach (var listener in listeners.ToArray())
            {
                if (listeners.Contains(listener))
                {
                    listener(data);
                }
            }
        }

        public static void Notify(TKey key)
        {
            Notify(key, default(TData));
        }
    }
}
