/*
 * Converts boxed values and separated strings to numbers by going through double, parsed with
 * invariant culture.
 */
using System;
using System.Globalization;

namespace EvtaRio.Library
{
    public static class Extension
    {
        public static int ToInt(this object value)
        {
            return (int)Math.Truncate(ToDouble(value));
        }

        public static float ToFloat(this object value)
        {
            return (float)ToDouble(value);
        }

        public static bool ToBoolean(this object value)
        {
            return ToDouble(value) != 0;
        }

        public static int[] ToArrayInt(this string value, char separator)
        {
            return string.IsNullOrEmpty(value) ? new int[0] : Array.ConvertAll(value.Split(separator), s => s.ToInt());
        }

        private static double ToDouble(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
