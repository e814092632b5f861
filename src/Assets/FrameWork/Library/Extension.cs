using System;
using System.Globalization;

namespace EvtaRio.Library
{
    public static class Extension
    {
        public static int ToInt(this object value)
        {
            if (value == null)
                return 0;
            if (value is int)
                return (int)value;
            if (value is bool)
                return (bool)value ? 1 : 0;
            if (value is float || value is double || value is decimal)
                return (int)Math.Truncate(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                if (text.Length == 0)
                    return 0;
                int result;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                    return result;
                return (int)Math.Truncate(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
            }
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static float ToFloat(this object value)
        {
            if (value == null)
                return 0f;
            if (value is float)
                return (float)value;
            if (value is bool)
                return (bool)value ? 1f : 0f;
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                return text.Length == 0 ? 0f : float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static bool ToBoolean(this object value)
        {
            if (value == null)
                return false;
            if (value is bool)
                return (bool)value;
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                double number;
                if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    return number != 0;
                return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
            }
            return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
        }

        public static int[] ToArrayInt(this string value, char separator)
        {
            if (string.IsNullOrWhiteSpace(value))
                return new int[0];
            string[] parts = value.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = int.Parse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            return result;
        }
    }
}
