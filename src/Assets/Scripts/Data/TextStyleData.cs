/*
 * Holds a text style's ID and HTML color string, and converts that string into a Unity color,
 * using white when the string cannot be parsed.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Leaf.Data
{
    public class TextStyleData
    {
        public int ID;
        public string Color;

        public UnityEngine.Color GetColor()
        {
            UnityEngine.Color color = UnityEngine.Color.white;
            // A failed parse logs the style's ID and its color string, then returns white.
            if (!ColorUtility.TryParseHtmlString(Color, out color))
            {
                Debug.LogErrorFormat("TextStyleData 色碼錯誤, ID = {0}, Color = {1}", ID, Color);
                color = UnityEngine.Color.white;
            }
            return color;
        }
    }

    public class TextStyleDataManager : StaticBase<int, TextStyleData, TextStyleDataManager>
    {
    }
}
