/*
 * Shows a picture in a popup window. Play loads a sprite by name from the Resources folder, gives
 * it its native size, frames it with a slightly larger background, shows the mask and window, and
 * restarts the window animation. OnClickClose hides the mask and window again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class CGWindowController : MonoBehaviour
    {
        private const string CG_PATH = "Images/CG";
        [SerializeField]
        private GameObject gobjMask;
        [SerializeField]
        private GameObject gobjWindow;
        [SerializeField]
        private Image imageCG;
        [SerializeField]
        private Image imageBackground;
        [SerializeField]
        private Animator animatorThis;

        public void Play(string cgName)
        {
            string path = string.Format("{0}/{1}", CG_PATH, cgName);
            imageCG.sprite = Resources.Load<Sprite>(path);
            imageCG.SetNativeSize();
            // The background is 46 wider and 50 taller than the picture, so an 800x600 picture
            // gets an 846x650 frame.
            imageBackground.rectTransform.sizeDelta = imageCG.rectTransform.sizeDelta + new Vector2(46, 50);

            gobjMask.SetActive(true);
            gobjWindow.SetActive(true);
            // Normalized time 0 restarts the clip from its start even if it is already playing.
            animatorThis.Play("CGWindow", 0, 0.0f);
        }

        public void OnClickClose()
        {
            gobjMask.SetActive(false);
            gobjWindow.SetActive(false);
        }
    } 
}
