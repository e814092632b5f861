/*
 * Puts the sprite for a numeric state on imgFace and hides the image when that slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using EvtaRio.Library;

namespace Leaf.Data
{
    public class RoleStateImage : MonoBehaviour
    {
        public Image imgFace;
        public Sprite[] sprites = new Sprite[6];

        public void UpdateUI(int state)
        {
            // Re-enabled first, so a state that was hidden earlier does not stay hidden.
            imgFace.gameObject.SetActive(true);
            imgFace.sprite = sprites[state];
            if (imgFace.sprite == null)
            {
                imgFace.gameObject.SetActive(false);
            }
        }
    }
}
