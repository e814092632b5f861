/*
 * One selectable choice row. Init stores the row's index and sets its localized text. OnClick
 * hands that index to the onClick callback that the owner assigns, so the owner can tell which row
 * was picked.
 */
using UnityEngine;
using UnityEngine.UI;
using EvtaRio.Library;
using Leaf.Data;
using System;

namespace Leaf.UI
{
    public class ChoiceItemUI : MonoBehaviour
    {
        public Text textChoice;
        public Animator animatorThis;
        public Action<int> onClick;

        private int index;

        public void Init(int textID, int index)
        {
            this.index = index;
            textChoice.text = LocalizedTextDataManager.Instance.Find(textID).Text;
        }

        public void PlayInAnimation()
        {
            // The in animation does not use the animator; it works by activating the first child
            // object.
            transform.GetChild(0).gameObject.SetActive(true);
        }

        public void PlayOutAnimation()
        {
            animatorThis.Play("ChoiceItem_Out", 0, 0);
        }

        public void PlayChoiceedAnimation(bool isOne)
        {
            // When isOne is true, the chosen clip starts at 30% of its length, which skips its
            // opening part.
            animatorThis.Play("ChoiceItem_Choiceed", 0, isOne ? 0.3f : 0);
        }

        public void OnClick()
        {
            if (onClick != null)
            {
                onClick(index);
            }
        }
    } 
}
