/*
 * Turns clicks on a scene object into game events and keeps the object's presence in line with
 * stage progress. OnPointerClick counts clicks inside a short window. Update fires
 * UpdateClickEvent once clickNumber is reached and resets the count when the countdown runs out.
 * UpdateClickEvent takes one of three paths depending on needItemID and the currently chosen item,
 * and charges energy unless isPass is set. UpdateUI runs at Start and on every SceneObjectPass
 * event to destroy, show or hide the object.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Data;
using UnityEngine.EventSystems;
using Leaf.Event;
namespace Leaf.UI
{
    public class SceneObjectUI : MonoBehaviour, IPointerClickHandler
    {
        public int sceneObjectID;
        public int needItemID;

        public bool isInteractive;
        public bool isPass;

        public int clickNumber = 1;
        private int nowClickNumber;
        /// <summary>
        /// Each click restarts this 0.5 second window. With clickNumber 2, two clicks within 0.5
        /// seconds fire the event, while a longer gap resets the count to 0.
        /// </summary>
        private float waitTime = 0.5f;
        private float countdownTime;

        private void Awake()
        {
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.SceneObjectPass, OnSceneObjectPass);
        }

        private void Start()
        {
            UpdateUI(true);
        }

        private void Update()
        {
            if (nowClickNumber >= clickNumber)
            {
                UpdateClickEvent();
            }

            countdownTime -= Time.deltaTime;
            if (countdownTime <= 0)
            {
                countdownTime = 0;
                nowClickNumber = 0;
            }
        }

        private void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.SceneObjectPass, OnSceneObjectPass);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            countdownTime = waitTime;
            nowClickNumber++;
        }

        private void UpdateClickEvent()
        {
            // The count is reset first, so the event fires once per click series even when the
            // energy check returns early.
            nowClickNumber = 0;
            countdownTime = 0;

            // The required item is chosen: energy is charged, the GetID talk event is sent, and
            // the item is used.
            if (needItemID != 0 && needItemID == StageState.NowChoiceedItemID)
            {
                if (!isPass && !EnergyService.DeductionEnergyForChecking())
                {
                    return;
                }
                SceneObjectListData staticData = SceneObjectListDataManager.Instance.Find(sceneObjectID);
                EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.TalkEvent, staticData.GetID);
                StageState.UseItem();
            }
            else if (needItemID != 0)
            {
                if (!isPass && !EnergyService.DeductionEnergyForChecking())
                {
                    return;
                }
                SceneObjectListData staticData = SceneObjectListDataManager.Instance.Find(sceneObjectID);
                EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.TalkEvent, staticData.TipID);
                AudioService.PlaySound("Nothing");
            }
            else
            {
                // No item is needed. Energy is charged only when ShowObject is 0 or the object is
                // interactive; otherwise the show event is sent without a charge.
                if ((SceneObjectListDataManager.Instance.Find(sceneObjectID).ShowObject == 0) || isInteractive)
                {
                    if (!isPass && !EnergyService.DeductionEnergyForChecking())
                    {
                        return;
                    }
                }
                EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.SceneObjectShowEvent, sceneObjectID);
            }
        }

        private void OnSceneObjectPass(object eventData)
        {
            UpdateUI();
        }

        private void UpdateUI(bool isStart = false)
        {
            SceneObjectListData staticData = SceneObjectListDataManager.Instance.Find(sceneObjectID);
            // A passed object with a non-zero UnlockObjectID is destroyed, and a passed one with
            // UnlockObjectID 0 is left as it is. The "Change" sound is skipped at Start, so
            // objects already passed on load disappear silently.
            if (StageDataDynamic.Instance.GetSceneObjectPass(sceneObjectID))
            {
                if (staticData.UnlockObjectID != 0)
                {
                    if (!isStart)
                    {
                        AudioService.PlaySound("Change");
                    }
                    Destroy(gameObject);
                }
            }
            else
            {
                // An object that has not been passed is active only while its ID counts as
                // unlocked.
                gameObject.SetActive(
                    SceneObjectListDataManager.Instance.GetIDIsUnlock(sceneObjectID));
            }
        }
    }

}
