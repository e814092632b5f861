/*
 * Delivers events by key to registered callbacks, in the order they were added. The listener table
 * is static and there is one per closed generic type, so EventCenter<A, object> and EventCenter<B,
 * object> share nothing.
 */
using System;
using System.Collections.Generic;

namespace EvtaRio.Library
{
    public class EventCenter<TKey, TData>
    {
        private static readonly Dictionary<TKey, List<Action<TData>>> dictListeners = new Dictionary<TKey, List<Action<TData>>>();

        public static void AddListener(TKey key, Action<TData> listener)
        {
            if (!dictListeners.ContainsKey(key))
            {
                dictListeners.Add(key, new List<Action<TData>>());
            }
            // Duplicates are allowed: a delegate added twice runs twice per Notify, and one
            // RemoveListener drops only one copy.
            dictListeners[key].Add(listener);
        }

        public static void RemoveListener(TKey key, Action<TData> listener)
        {
            if (dictListeners.ContainsKey(key))
            {
                dictListeners[key].Remove(listener);
            }
        }

        public static void Notify(TKey key, TData data)
        {
            if (!dictListeners.ContainsKey(key))
            {
                return;
            }
            //listener 可能在通知中離開: 依快照通知, 已離開的不再呼叫
            foreach (Action<TData> listener in dictListeners[key].ToArray())
            {
                if (dictListeners[key].Contains(listener))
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
