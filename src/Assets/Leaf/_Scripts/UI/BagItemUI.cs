/*
 * Shows one inventory slot as a button whose child is the item's visual. Init deletes any existing
 * children, puts the given object under the button, and then either shows the slot or hides it.
 * Show and Hidden switch the children's active state and the button's enabled state together, and
 * Show also scales the first child to fit. IsNull reports an empty slot by counting the button's
 * children.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class BagItemUI : MonoBehaviour
    {

        [SerializeField]
        private Button btnItem;
        public bool IsNull
        {
            get
            {
                return btnItem.transform.childCount <= 0;
            }
        }



        public void Init(GameObject gobjItem)
        {
            foreach (Transform transChild in btnItem.transform)
            {
                Destroy(transChild.gameObject);
            }
            // Destroy only takes effect at the end of the frame, so DetachChildren removes the old
            // children from the hierarchy at once; this lets IsNull and GetChild(0) in Resize see
            // only the new item.
            btnItem.transform.DetachChildren();

            if (gobjItem != null)
            {
                gobjItem.transform.SetParent(btnItem.transform, false);
                Show();
            }
            else
            {
                Hidden();
            }
        }

        public void Hidden()
        {
            foreach (Transform transChild in btnItem.transform)
            {
                transChild.gameObject.SetActive(false);
            }
            btnItem.enabled = false;
        }

        public void Show()
        {
            foreach (Transform transChild in btnItem.transform)
            {
                transChild.gameObject.SetActive(true);
            }
            btnItem.enabled = true;
            Resize();
        }

        private void Resize()
        {
            if (btnItem.transform.childCount <= 0)
            {
                return;
            }

            RectTransform recttransItem = btnItem.transform.GetChild(0).GetComponent<RectTransform>();

            float size = 1;
            if (recttransItem.sizeDelta.x > recttransItem.sizeDelta.y)
            {
                size = recttransItem.sizeDelta.x;
            }
            else
            {
                size = recttransItem.sizeDelta.y;
            }
            // The longest side of the item is fitted to 90% of the button image's width: for a
            // 100-wide button and a 200x50 item, size is 200 and scale is 90/200 = 0.45, so the
            // item ends up 90x22.5.
            float scale = (btnItem.image.rectTransform.sizeDelta.x * 0.9f) / size;
            recttransItem.localScale = new Vector3(scale, scale, scale);
        }
    } 
}
