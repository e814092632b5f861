/*
 * Holds a read-only table loaded from a JSON array, keyed by each row's public ID field. Each
 * subclass has one shared Instance through the TSelf parameter.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace EvtaRio.Library
{
    public class StaticBase<TKey, TData, TSelf> where TSelf : StaticBase<TKey, TData, TSelf>, new()
    {
        public static readonly TSelf Instance = new TSelf();
        protected Dictionary<TKey, TData> dictData = new Dictionary<TKey, TData>();

        /// <summary>
        /// 讀取表格: JSON 陣列, 以每列的 ID 為鍵
        /// </summary>
        public virtual void Init(string json)
        {
            dictData = new Dictionary<TKey, TData>();
            foreach (TData data in JsonConvert.DeserializeObject<List<TData>>(json))
            {
                // The row type needs a public field named ID whose boxed type is exactly TKey,
                // otherwise the lookup or the cast throws. A duplicate ID makes Add throw.
                dictData.Add((TKey)typeof(TData).GetField("ID").GetValue(data), data);
            }
        }

        public TData Find(TKey key)
        {
            TData data;
            // A missing key gives default(TData), which is null for class rows.
            dictData.TryGetValue(key, out data);
            return data;
        }

        public bool ContainsKey(TKey key)
        {
            return dictData.ContainsKey(key);
        }

        public TData[] ToArray()
        {
            return dictData.Values.ToArray();
        }
    }
}
