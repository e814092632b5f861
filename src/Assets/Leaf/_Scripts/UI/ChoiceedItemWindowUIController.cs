/*
 * Shows the chosen item in a masked window and closes it on request. A ChoiceedItem event loads
 * the item's prefab into transItemLayer, sets the static EnableState, turns on the mask and then
 * sends OpenItemWindow. OnClickClose, which a TimeOut event also runs, reverses each step and
 * sends CloseItemWindow.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Event;
using Leaf.Data;
using Leaf.UI;

namespace Leaf.UI
{
    public class ChoiceedItemWindowUIController : MonoBehaviour
    {
        private const string ITEM_PATH = "Prefabs/Items";
        /// <summary>
        /// This flag is static, so other code can read it without a reference to this object. Awake
        /// resets it because a static value outlives the scene.
        /// </summary>
        public static bool EnableState = false;
        public Transform transItemLayer;
        public GameObject gobjMask;


        void Awake()
        {
            EnableState = false;
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.ChoiceedItem, OnChoiceedItem);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.TimeOut, OnTimeOut);
        }

        void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.ChoiceedItem, OnChoiceedItem);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.TimeOut, OnTimeOut);
        }

        public void OnClickClose()
        {
            EnableState = false;

            gobjMask.SetActive(false);
            ClearItemLayer();

            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.CloseItemWindow);

        }

        private void OnChoiceedItem(object eventData)
        {
            int itemID = eventData.ToInt();

            // The same path format as the bag uses, so ID 7 gives "Prefabs/Items/Image_007".
            string itemPath = string.Format("{0}/Image_{1:000}", ITEM_PATH, itemID);
            GameObject gobjItem = Instantiate(Resources.Load(itemPath)) as GameObject;
            // Passing false keeps the prefab's local layout instead of its world position.
            gobjItem.transform.SetParent(transItemLayer, false);
            EnableState = true;

            gobjMask.SetActive(true);

            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.OpenItemWindow);
        }

        private void OnTimeOut(object eventData)
        {
            // A timeout runs the full close, including the CloseItemWindow notice, whether or not
            // the window is open.
            OnClickClose();
        }

        private void ClearItemLayer()
        {
            foreach (Transform transChild in transItemLayer)
            {
                Destroy(transChild.gameObject);
            }
            // Detaching empties the layer at once, since Destroy only completes at the end of the
            // frame.
            transItemLayer.DetachChildren();
        }
    } 
}
