/*
 * Builds up to four choice buttons for an event entry, animates them in one at a time and reports
 * which one the player picks. Init clears the old buttons, reads the ChoiceID_1 to ChoiceID_4
 * fields by reflection and makes one button for each non-zero text ID. PlayItemAnimation then
 * staggers the in-animations and allows clicks only at the end. A click locks out further clicks
 * and plays the out-animations. After a pause, DelayUpdateEvent clears the buttons, hands the
 * event and chosen index to StageState.UpdateEvent and calls onChoiceed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using EvtaRio.Library;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class ChoiceItemListUIController : MonoBehaviour
    {
        public ChoiceItemUI choiceItemUI;
        public Action onChoiceed;

        /// <summary>
        /// Clicks are ignored until the in-animations finish, and again from the first accepted
        /// click onward.
        /// </summary>
        private bool isCanChoice = false;
        private float spacingTime;
        private EventListData staticEventData;
        private VerticalLayoutGroup verticalLayoutGroupThis;
        private List<ChoiceItemUI> listItemUI;

        private void Awake()
        {
            spacingTime = ConfigDataManager.Instance.Find("Choice_Spacing_Time").GetValueToFloat();
            verticalLayoutGroupThis = GetComponent<VerticalLayoutGroup>();
        }

        public void Init(EventListData staticEventData)
        {
            ClearAllItem();
            this.staticEventData = staticEventData;
            isCanChoice = false;

            for (int i = 1; i <= 4; i++)
            {
                string choiceTextID = "ChoiceID_" + i.ToString();
                // The event entry's type must declare public instance fields named ChoiceID_1 to
                // ChoiceID_4. GetField returns null for a missing name, and GetValue would then
                // throw.
                System.Reflection.FieldInfo fieldInfo = staticEventData.GetType().GetField(choiceTextID, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                CreateChoice(fieldInfo.GetValue(staticEventData).ToInt(), i);
            }
            StartCoroutine(PlayItemAnimation());
        }

        public void ClearAllItem()
        {
            foreach (Transform transItem in transform)
            {
                Destroy(transItem.gameObject);
            }
            // Destroy takes effect only at the end of the frame. Detaching drops childCount to
            // zero at once, so PlayItemAnimation counts only the new buttons.
            transform.DetachChildren();
            listItemUI = new List<ChoiceItemUI>();
        }

        private void CreateChoice(int textID, int index)
        {
            if (textID == 0)
            {
                return;
            }

            var temp = Instantiate(choiceItemUI);
            temp.transform.SetParent(transform, false);
            temp.Init(textID, index);
            temp.onClick = OnClickItem;
            listItemUI.Add(temp);
        }

        private void OnClickItem(int index)
        {
            if (!isCanChoice)
            {
                return;
            }
            isCanChoice = false;

            // The clicked button plays its chosen animation and is told whether it is the only
            // button. Every other button plays its out-animation.
            for (int i = 1; i <= listItemUI.Count; i++)
            {
                if (i == index)
                {
                    listItemUI[i - 1].PlayChoiceedAnimation(listItemUI.Count == 1);
                }
                else
                {
                    listItemUI[i - 1].PlayOutAnimation();
                }
            }
            StartCoroutine(DelayUpdateEvent(index));
        }

        private IEnumerator PlayItemAnimation()
        {
            // The layout group positions the buttons during one frame and is then turned off, so
            // the animations can move them without the layout resetting them.
            verticalLayoutGroupThis.enabled = true;
            yield return 0;
            verticalLayoutGroupThis.enabled = false;

            // Moving each button to the front in creation order reverses the order, so buttons A,
            // B, C become C, B, A. The loop below therefore animates the last-created button
            // first.
            foreach (ChoiceItemUI itemUI in listItemUI)
            {
                itemUI.transform.SetAsFirstSibling();
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetComponent<ChoiceItemUI>().PlayInAnimation();
                // The spacing wait comes only between buttons, not after the last one. A fixed 0.4
                // second wait follows before clicks are allowed.
                if (i + 1 < transform.childCount)
                {
                    yield return new WaitForSeconds(spacingTime);
                }
            }

            yield return new WaitForSeconds(0.4f);
            isCanChoice = true;
        }

        private IEnumerator DelayUpdateEvent(int index)
        {
            // The fixed 0.4 second pause gives the chosen and out animations time to play before
            // the buttons are destroyed.
            yield return new WaitForSeconds(0.4f);
            ClearAllItem();
            StageState.UpdateEvent(staticEventData, index);
            if (onChoiceed != null)
            {
                onChoiceed();
            }
        }
    } 
}
