using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace EvtaRio.Library
{
    public class StaticBase<TKey, TData, TSelf> where TSelf : StaticBase<TKey, TData, TSelf>, new()
    {
        private static TSelf instance;
        protected Dictionary<TKey, TData> dictData = new Dictionary<TKey, TData>();
        private List<TData> listData = new List<TData>();

        public static TSelf Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TSelf();
                }
                return instance;
            }
        }

        public virtual void Init(string json)
        {
            dictData = new Dictionary<TKey, TData>();
            listData = new List<TData>();
            List<TData> rows = string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject<List<TData>>(json);
            if (rows == null)
                return;

            FieldInfo idField = typeof(TData).GetField("ID", BindingFlags.Public | BindingFlags.Instance);
            if (idField == null)
                throw new InvalidOperationException(typeof(TData).Name + " has no public field ID");
            foreach (var row in rows)
            {
                object id = idField.GetValue(row);
                TKey key = id is TKey ? (TKey)id : (TKey)Convert.ChangeType(id, typeof(TKey));
                if (key == null || dictData.ContainsKey(key))
                    throw new InvalidOperationException(string.Format("{0}: missing or repeated ID {1}", typeof(TData).Name, key));
                dictData.Add(key, row);
                listData.Add(row);
            }
        }

        public TData Find(TKey key)
        {
            TData data;
            if (key != null && dictData.TryGetValue(key, out data))
            {
                return data;
            }
            return default(TData);
        }

        public bool ContainsKey(TKey key)
        {
            return key != null && dictData.ContainsKey(key);
        }

        public TData[] ToArray()
        {
            return listData.ToArray();
        }
    }
}
