/*
 * Holds one text row in four languages, and Text picks the column at read time.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class LocalizedTextData
    {
        public int ID;
        public string English;
        public string TraditionalChinese;
        public string SimplifiedChinese;
        public string French;

        /// <summary>
        /// Reads SettingDataDynamic on every access, so a language change takes effect without
        /// reloading. Values 0 to 3 select English, Traditional Chinese, Simplified Chinese and
        /// French; any other value, for example 7, falls back to English.
        /// </summary>
        public string Text
        {
            get
            {
                switch (SettingDataDynamic.Instance.languageState)
                {
                    case 0:
                        return English;
                    case 1:
                        return TraditionalChinese;
                    case 2:
                        return SimplifiedChinese;
                    case 3:
                        return French;
                }
                return English;
            }
        }
    }
}
