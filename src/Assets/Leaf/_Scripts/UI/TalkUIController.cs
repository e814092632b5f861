/*
 * Shows one talk line at a time with the speaker's name and a typewriter effect. UpdateUI fills
 * the name, color and text, then starts a coroutine that reveals one more character every
 * Talk_Speed seconds. End jumps to the full text, and Close hides the box. IsPlaying is true while
 * the reveal runs; the static EnableState is true while the box is open.
 */
using UnityEngine;
using System.Collections;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class TalkUIController : MonoBehaviour
    {
        public static bool EnableState = false;
        public GameObject gobjTalk;
        public Text textName;
        public Text textTalk;
        public bool IsPlaying { get; private set; }

        private float speed;
        private string talk;

        private void Awake()
        {
            EnableState = false;
            speed = ConfigDataManager.Instance.Find("Talk_Speed").GetValueToFloat();
        }

        public void UpdateUI(TalkListData staticTalkData)
        {
            EnableState = true;
            gobjTalk.SetActive(true);

            // TalkRoleID 0 means there is no speaker and gives an empty name.
            int nameID = staticTalkData.TalkRoleID == 0 ? 0 : RoleListDataManager.Instance.Find(staticTalkData.TalkRoleID).NameID;
            textName.text = FindText(nameID);
            textTalk.color = TextStyleDataManager.Instance.Find(staticTalkData.StyleID).GetColor();
            talk = FindText(staticTalkData.TalkID);

            // Stopping first keeps an earlier reveal from writing into the new line.
            StopAllCoroutines();
            IsPlaying = true;
            StartCoroutine(PlayTalk());
        }

        public void End()
        {
            // End leaves the box open; only Close hides it.
            StopAllCoroutines();
            ShowAll();
        }

        public void Close()
        {
            StopAllCoroutines();
            IsPlaying = false;
            EnableState = false;
            gobjTalk.SetActive(false);
        }

        private IEnumerator PlayTalk()
        {
            // Starts at 1 and stops before Length, leaving the last step to ShowAll. A 3-character
            // line shows 1 character, then 2, each held for speed seconds, then all 3. An empty or
            // 1-character line goes straight to ShowAll.
            for (int i = 1; i < talk.Length; i++)
            {
                textTalk.text = talk.Substring(0, i);
                yield return new WaitForSeconds(speed);
            }
            ShowAll();
        }

        private void ShowAll()
        {
            textTalk.text = talk;
            IsPlaying = false;
        }

        private string FindText(int textID)
        {
            return textID == 0 ? string.Empty : LocalizedTextDataManager.Instance.Find(textID).Text;
        }
    }
}
