/*
 * A yes/no prompt showing a localized text. Either button closes the window through UIService and
 * then runs the matching callback given to Init.
 */
using System;
using Leaf.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Leaf
{
    public class QuestionWindow : MonoBehaviour
    {
        [SerializeField]
        private Text textContent;
        private Action onYes;
        private Action onNo;

        public void Init(int textID, Action onYes, Action onNo)
        {
            textContent.text = LocalizedTextDataManager.Instance.Find(textID).Text;
            this.onYes = onYes;
            this.onNo = onNo;
        }

        public void OnClickYes()
        {
            // Closing before the callback means FindObjectOfType finds this window, not another
            // QuestionWindow that the callback might open.
            UIService.CloseQuestionWindow();
            if (onYes != null)
            {
                onYes();
            }
        }

        public void OnClickNo()
        {
            UIService.CloseQuestionWindow();
            if (onNo != null)
            {
                onNo();
            }
        }
    }
}
