/*
 * Shows a message dialog: Init sets its text, and the close button asks UIService to close it.
 */
using Leaf.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Leaf
{
    public class DialogWindow : MonoBehaviour
    {
        [SerializeField]
        private Text textContent;

        public void Init(string content)
        {
            textContent.text = content;
        }

        public void OnClickClose()
        {
            UIService.CloseDialogWindow();
        }
    }
}
