/*
 * Keeps the held items as a list of slots saved under the DynamicBase keys ITEM_KEY_0, ITEM_KEY_1
 * and so on, where 0 marks an empty slot. InitItem rebuilds the list by reading those keys from
 * index 0 up to the first missing one, so the stored keys must stay contiguous. Adding an item
 * reuses an empty slot before appending, and deleting zeroes a slot in place. Separate
 * CONTINUE_KEY flags for each item ID let Reset restore chosen items for the current stage.
 */
using EvtaRio.Library;
using System.Collections.Generic;
using UnityEngine;
using Leaf.Data;
using Leaf.Event;

namespace Leaf.Data
{
    public class ItemDataDynamic : DynamicBase
    {
        const string ITEM_KEY = "ITEM_KEY";
        const string CONTINUE_KEY = "CONTINUE_KEY";
        public static ItemDataDynamic Instance;
        List<int> listItemsID;

        public ItemDataDynamic()
        {
            InitItem();
        }

        public static void Init()
        {
            Instance = new ItemDataDynamic();
        }

        public void Reset()
        {
            DeleteAllItem();
            InitItem();
            foreach (var itemID in StageListDataManager.Instance.NowStageData.ContinueIDs.ToArrayInt(','))
            {
                // Only the IDs listed in the stage's comma-separated ContinueIDs that have a flag
                // set by SaveContinueItem come back.
                if (itemID != 0 && GetContinueItemStatus(itemID))
                {
                    AddItemID(itemID);
                }
            }
        }

        public void SaveContinueItem()
        {
            for (int i = 0; i < listItemsID.Count; i++)
            {
                if (listItemsID[i] != 0)
                {
                    var pass = GetContinueItemName(listItemsID[i]);
                    SetBool(pass, true);
                }
            }
        }

        public void AddItemID(int itemID)
        {
            int index = listItemsID.Count;

            // For example, slots [5, 0, 7] put the new item in slot 1, while slots [5, 7] append
            // it as slot 2 and write ITEM_KEY_2, so the keys stay contiguous.
            for (int i = 0; i < listItemsID.Count; i++)
            {
                if (listItemsID[i] == 0)
                {
                    index = i;
                    break;
                }
            }

            var saveName = GetItemName(index);
            SetInt(saveName, itemID);

            if (index >= listItemsID.Count)
            {
                listItemsID.Add(itemID);
            }
            else
            {
                listItemsID[index] = itemID;
            }

            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.GetItem, itemID);
        }

        public int GetItemID(int itemIndex)
        {
            // Indexes past the end read as empty.
            if (itemIndex >= listItemsID.Count)
            {
                return 0;
            }
            return listItemsID[itemIndex];
        }

        public bool GetContinueItemStatus(int itemID)
        {
            var name = GetContinueItemName(itemID);
            bool state = GetBool(name, false);
            return state;
        }

        public void DeleteItem(int itemIndex)
        {
            var saveName = GetItemName(itemIndex);
            SetInt(saveName, 0);
            // Zeroing the slot instead of removing it keeps the indexes of the other items and the
            // run of stored keys intact.
            listItemsID[itemIndex] = 0;
        }

        public void DeleteAllItem()
        {
            for (int i = 0; i < listItemsID.Count; i++)
            {
                DeleteKey(GetItemName(i));
            }
            // The keys are removed before the list is cleared, because their names come from the
            // list's count.
            listItemsID = new List<int>();
        }

        void InitItem()
        {
            listItemsID = new List<int>();
            int i = 0;
            string saveName = GetItemName(i);
            while (HasKey(saveName))
            {
                listItemsID.Add(GetInt(saveName, 0));
                saveName = GetItemName(++i);
            }
        }

        string GetItemName(int index)
        {
            return string.Format("{0}_{1}", ITEM_KEY, index);
        }

        string GetContinueItemName(int itemID)
        {
            return string.Format("{0}_{1}", CONTINUE_KEY, itemID);
        }
    }
}
