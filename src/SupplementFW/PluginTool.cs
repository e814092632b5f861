/*
 * Vibrates the handheld only when the saved vibration setting is on.
 */
using UnityEngine;
using Leaf.Data;

public static class PluginTool
{
    public static void Vibrator()
    {
        if (SettingDataDynamic.Instance.vibratorState)
        {
            Handheld.Vibrate();
        }
    }
}
