/*
 * Applies the effect attached to a talk entry. It looks up the EffectListData for the entry's
 * EffectID and, for each field that is set, plays a flash, vibrates, plays music or a sound, or
 * opens the picture window. Several of these can fire in one call. It also decides whether the
 * next-talk button is shown.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class EffectUIController : MonoBehaviour
    {
        [SerializeField]
        private Animator animatorThis;
        [SerializeField]
        private Button btnNextTalk;
        [SerializeField]
        private CGWindowController cgWindowController;

        public void UpdateUI(TalkListData staticTalkData)
        {
            // An EffectID of zero or less means no effect: the next-talk button is hidden and none
            // of the effects run.
            if (staticTalkData.EffectID <= 0)
            {
                btnNextTalk.gameObject.SetActive(false);
                return;
            }

            EffectListData staticEffectData = EffectListDataManager.Instance.Find(staticTalkData.EffectID);
            if (staticEffectData.IsFlash)
            {
                animatorThis.Play("Effect_Flash", 0, 0.0f);
            }

            if (staticEffectData.IsVibrate)
            {
                PluginTool.Vibrator();
            }

            if (!string.IsNullOrEmpty(staticEffectData.Music))
            {
                AudioService.PlayMusic(staticEffectData.Music);
            }

            if (!string.IsNullOrEmpty(staticEffectData.Sound))
            {
                AudioService.PlaySound(staticEffectData.Sound, staticEffectData);
            }

            if (!string.IsNullOrEmpty(staticEffectData.CGName))
            {
                cgWindowController.Play(staticEffectData.CGName);
            }

            // The next-talk button is shown only when the entry's TalkID is 0.
            btnNextTalk.gameObject.SetActive((staticTalkData.TalkID == 0));
        }
    } 
}
