/*
 * Wraps one configuration row, an ID and a raw string value, and converts that value to int or
 * float each time it is read, using EvtaRio.Library string extensions.
 */
using EvtaRio.Library;

namespace Leaf.Data
{
    public class ConfigData
    {
        public string ID;
        public string Value;

        public int GetValueToInt()
        {
            return Value.ToInt();
        }

        public float GetValueToFloat()
        {
            return Value.ToFloat();
        }
    }
}
