/*
 * Wraps PlayerPrefs for subclasses that keep saved values by string key. Booleans are stored as
 * integers, 1 for true and 0 for false, and any nonzero stored integer reads back as true.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class DynamicBase
    {
        protected int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        protected void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        protected bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        protected void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        protected bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        protected void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
