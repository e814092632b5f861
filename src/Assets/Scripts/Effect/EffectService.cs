/*
 * Spawns one-shot visual effects: each call loads a prefab from Resources, instantiates a new copy
 * and moves it to a world position exposed by TopInfoUIController. Nothing in this class keeps or
 * destroys the spawned objects.
 */
using Leaf.UI;
using UnityEngine;

public class EffectService
{
    const string ENERGY_PATH = "Prefabs/Effects/Energy";
    const string TIP_PATH = "Prefabs/Effects/Tip";

    public static void PlayEnergyEffect()
    {
        // The prefab is loaded on every call; Resources caches loaded assets, so repeat calls
        // mainly pay for the instantiation.
        GameObject gobj = Object.Instantiate(Resources.Load(ENERGY_PATH)) as GameObject;
        gobj.transform.position = TopInfoUIController.EnergyPosition;
    }

    public static void PlayTipEffect()
    {
        GameObject gobj = Object.Instantiate(Resources.Load(TIP_PATH)) as GameObject;
        gobj.transform.position = TopInfoUIController.TipPosition;
    }
}
