/*
 * Keeps a fixed row of bag slot views in step with the stored item list and the event hub. Start
 * fills each slot from the item ID stored at its index, and GetItem events put a new item in the
 * first empty slot. A click either mixes the clicked item with the one already chosen or makes it
 * the chosen one, moving the highlight marker over it. WaitUseItem hides the chosen slot and
 * queues its index. UseItem then clears the queued slots, or the chosen slot when nothing is
 * queued, and CancelUseItem shows the queued slots again.
 */
using UnityEngine;
using System.Collections.Generic;
using EvtaRio.Library;
using Leaf.Event;
using Leaf.Data;

namespace Leaf.UI
{
    public class BagItemListUIController : MonoBehaviour
    {
        private const string ITEM_PATH = "Prefabs/Items";
        /// <summary>
        /// Start and AddItem walk the array's length, so the slot count is set by this array's
        /// size.
        /// </summary>
        public BagItemUI[] itemUI = new BagItemUI[12];
        public GameObject gobjChoiceed;
        /// <summary>
        /// Index of the slot under the highlight, set only by UpdateChoiceedPosition. It starts at
        /// 0, so a UseItem or WaitUseItem before any click acts on slot 0.
        /// </summary>
        private int nowChoiceedIndex;
        /// <summary>
        /// Slots hidden by WaitUseItem but not yet deleted. A slot that waits twice is listed
        /// twice.
        /// </summary>
        private List<int> listWaitDeleteIndex = new List<int>();

        /// <summary>
        /// OnDestroy removes these same four listeners so the hub stops calling this object once it
        /// is gone.
        /// </summary>
        private void Awake()
        {
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.GetItem, OnGetItem);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.UseItem, OnUseItem);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.WaitUseItem, OnWaitUseItem);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.CancelUseItem, OnCancelUseItem);
        }

        private void Start()
        {
            for (int i = 0; i < itemUI.Length; i++)
            {
                // An empty slot's ID of 0 makes GetItemObject return null, so the slot is
                // initialised empty.
                int itemID = ItemDataDynamic.Instance.GetItemID(i);
                itemUI[i].Init(GetItemObject(itemID));
            }
        }

        private void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.GetItem, OnGetItem);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.UseItem, OnUseItem);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.WaitUseItem, OnWaitUseItem);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.CancelUseItem, OnCancelUseItem);
        }

        public void OnClickItem(int itemIndex)
        {
            int itemID = ItemDataDynamic.Instance.GetItemID(itemIndex);
            // The mix branch runs only when the entry found for the currently chosen item has a
            // MixID equal to the clicked item's ID.
            ItemListData listData = ItemListDataManager.Instance.CheckMix(StageState.NowChoiceedItemID);
            if (listData != null && listData.MixID == itemID)
            {
                // UseItem runs once while the old item is still chosen, and again after the
                // clicked item becomes chosen. Each of the two items gets its own use call before
                // the mix talk event is sent.
                StageState.UseItem();
                UpdateChoiceedPosition(itemIndex);
                StageState.ChoiceedItem(itemID);
                StageState.UseItem();
                EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.TalkEvent, listData.MixTalkID);
            }
            else
            {
                UpdateChoiceedPosition(itemIndex);
                StageState.ChoiceedItem(itemID, true);

                // The sound plays only when the item's static entry names a non-empty sound.
                var staticData = ItemListDataManager.Instance.Find(itemID);
                if (!string.IsNullOrEmpty(staticData.Sound))
                {
                    AudioService.PlaySound(staticData.Sound);
                }
            }
        }

        private void UpdateChoiceedPosition(int itemIndex)
        {
            nowChoiceedIndex = itemIndex;
            gobjChoiceed.SetActive(true);
            gobjChoiceed.transform.position = itemUI[itemIndex].transform.position;
        }

        private void AddItem(int itemID)
        {
            for (int i = 0; i < itemUI.Length; i++)
            {
                // The item goes into the first slot whose IsNull is true. If every slot is filled,
                // the loop ends and the item is not shown.
                if (!itemUI[i].IsNull)
                {
                    continue;
                }

                itemUI[i].Init(GetItemObject(itemID));
                break;
            }
        }

        private void OnGetItem(object eventData)
        {
            //  增加物品至背包
            int itemID = eventData.ToInt();
            AddItem(itemID);
        }

        private void OnUseItem(object eventData)
        {
            // Queued slots take priority over the chosen slot. In that case the highlight marker
            // is left as it is.
            if (listWaitDeleteIndex.Count > 0)
            {
                foreach (int index in listWaitDeleteIndex)
                {
                    itemUI[index].Init(null);
                    ItemDataDynamic.Instance.DeleteItem(index);
                }
                listWaitDeleteIndex = new List<int>();
            }
            else
            {
                itemUI[nowChoiceedIndex].Init(null);
                ItemDataDynamic.Instance.DeleteItem(nowChoiceedIndex);
                gobjChoiceed.SetActive(false);
            }
        }

        private void OnWaitUseItem(object eventData)
        {
            // The slot is only hidden here and stays in the stored list until a UseItem event
            // deletes it or a CancelUseItem event shows it again.
            itemUI[nowChoiceedIndex].Hidden();
            listWaitDeleteIndex.Add(nowChoiceedIndex);
            gobjChoiceed.SetActive(false);
        }

        private void OnCancelUseItem(object eventData)
        {
            foreach (int index in listWaitDeleteIndex)
            {
                itemUI[index].Show();
            }
            listWaitDeleteIndex = new List<int>();
        }

        private GameObject GetItemObject(int itemID)
        {
            if (itemID == 0)
            {
                return null;
            }
            // The ID is padded to three digits, so ID 7 gives "Prefabs/Items/Image_007".
            string itemPath = string.Format("{0}/Image_{1:000}", ITEM_PATH, itemID);
            return Instantiate(Resources.Load(itemPath)) as GameObject;
        }
    } 
}
