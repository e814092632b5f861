/*
 * Sets up the runtime data singletons once, on the first Start of any instance; the static flag
 * makes later instances skip the setup.
 */
using UnityEngine;


namespace Leaf.Data
{
    public class DynamicDataLoader : MonoBehaviour
    {
        public static bool IsLoadDone = false;

        // Use this for initialization
        void Start()
        {
            if (IsLoadDone)
            {
                return;
            }
            SettingDataDynamic.Init();
            ItemDataDynamic.Init();
            StageDataDynamic.Init();
            PlayerDataDynamic.Init();
            IsLoadDone = true;
        }
    }
}
