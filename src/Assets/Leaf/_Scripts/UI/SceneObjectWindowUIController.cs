/*
 * Shows a scene object's close-up in a window. On SceneObjectShowEvent it resolves the object's
 * current form through StageState and loads the prefab numbered by ShowObject under the object
 * layer. It then records that number as the chosen object, sets EnableState and raises
 * OpenObjectWindow. Closing, by click or on TimeOut, hides the mask, empties the layer and raises
 * CloseObjectWindow.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Event;
using Leaf.Data;

namespace Leaf.UI
{
    public class SceneObjectWindowUIController : MonoBehaviour
    {
        private const string OBJECT_PATH = "Prefabs/Objects";
        public static bool EnableState = false;
        public Transform transObjectLayer;
        public GameObject gobjMask;

        void Awake()
        {
            // The flag is static, so it is reset on each Awake; otherwise it would keep the open
            // state from an earlier instance.
            EnableState = false;
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.SceneObjectShowEvent, OnSceneObjectShowEvent);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.TimeOut, OnTimeOut);
        }

        void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.SceneObjectShowEvent, OnSceneObjectShowEvent);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.TimeOut, OnTimeOut);
        }

        public void OnClickClose()
        {
            EnableState = false;

            gobjMask.SetActive(false);
            ClearObjectLayer();

            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.CloseObjectWindow);
        }

        private void OnSceneObjectShowEvent(object eventData)
        {
            // The event data is the clicked scene object's ID. A passed object that has a
            // NothingID is shown through that ID's row instead.
            int sceneObjectID = StageState.GetNowProgress(eventData.ToInt());
            SceneObjectListData staticData = SceneObjectListDataManager.Instance.Find(sceneObjectID);
            // Zero means there is no close-up, so no window opens and no event is raised.
            if (staticData.ShowObject == 0)
            {
                return;
            }

            // ShowObject 7 gives "Prefabs/Objects/Object_007", because {1:000} pads the number to
            // three digits.
            string objectPath = string.Format("{0}/Object_{1:000}", OBJECT_PATH, staticData.ShowObject);
            GameObject gobjObject = Instantiate(Resources.Load(objectPath)) as GameObject;
            gobjObject.transform.SetParent(transObjectLayer, false);
            StageState.NowChoiceedObjectID = staticData.ShowObject;
            EnableState = true;

            gobjMask.SetActive(true);

            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.OpenObjectWindow);
        }

        private void OnTimeOut(object eventData)
        {
            OnClickClose();
        }

        private void ClearObjectLayer()
        {
            foreach (Transform transChild in transObjectLayer)
            {
                Destroy(transChild.gameObject);
            }
            // Destroy is deferred, so detaching empties the layer at once. Without it, the old
            // children would still be listed under the layer until the frame ends.
            transObjectLayer.DetachChildren();
        }
    }
}
