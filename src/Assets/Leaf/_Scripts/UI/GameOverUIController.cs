/*
 * Puts the same localized stage name into both text fields and starts the game-over animation by
 * activating its object.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class GameOverUIController : MonoBehaviour
    {
        public Text textStageName;
        public Text textStageOverName;
        public GameObject gobjAnimation;

        public void UpdateUI(StageListData staticStageData)
        {
            textStageName.text = LocalizedTextDataManager.Instance.Find(staticStageData.NameID).Text;
            // Line breaks are replaced with a full-width space, so a name that spans several lines
            // is shown on one line.
            textStageName.text = textStageName.text.Replace("\n", "　");

            textStageOverName.text = LocalizedTextDataManager.Instance.Find(staticStageData.NameID).Text;
            textStageOverName.text = textStageOverName.text.Replace("\n", "　");
        }

        public void PlayGameOverAnimation()
        {
            gobjAnimation.SetActive(true);
        }
    }
}
