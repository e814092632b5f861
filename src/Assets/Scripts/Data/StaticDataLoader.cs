/*
 * Loads every static table once per process when this component wakes. Each table is read as a
 * JSON text asset under Resources/Static and handed to its manager singleton's Init. Those
 * singletons then serve lookups to the rest of the game. The static IsLoadDone flag is set only
 * after all fourteen Init calls return, so a later Awake in another scene skips the whole load.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Leaf.Data
{
    public class StaticDataLoader : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives scene changes; it stays false if any load throws, and the next
        /// Awake then retries every table.
        /// </summary>
        public static bool IsLoadDone = false;
        private const string STATIC_DATA_DIRECTORY = "Static/";

        private void Awake()
        {
            if (IsLoadDone)
                return;

            ConfigDataManager.Instance.Init(LoadJson("Config"));
            EffectListDataManager.Instance.Init(LoadJson("EffectList"));
            EventListDataManager.Instance.Init(LoadJson("EventList"));
            IAPItemListDataManager.Instance.Init(LoadJson("IAPItemList"));
            ItemListDataManager.Instance.Init(LoadJson("ItemList"));
            LocalizedTextDataManager.Instance.Init(LoadJson("LocalizedText"));
            RoleListDataManager.Instance.Init(LoadJson("RoleList"));
            SceneListDataManager.Instance.Init(LoadJson("SceneList"));
            SceneObjectListDataManager.Instance.Init(LoadJson("SceneObjectList"));
            StageListDataManager.Instance.Init(LoadJson("StageList"));
            StoreItemListDataManager.Instance.Init(LoadJson("StoreItemList"));
            TalkListDataManager.Instance.Init(LoadJson("TalkList"));
            TextStyleDataManager.Instance.Init(LoadJson("TextStyle"));
            TipListDataManager.Instance.Init(LoadJson("TipList"));
            IsLoadDone = true;
        }

        /// <summary>
        /// Resources.Load returns null when no text asset exists at the path, so reading .text
        /// throws and aborts Awake before IsLoadDone is set.
        /// </summary>
        private string LoadJson(string path)
        {
            return Resources.Load<TextAsset>(STATIC_DATA_DIRECTORY + path).text;
        }
    }
}
