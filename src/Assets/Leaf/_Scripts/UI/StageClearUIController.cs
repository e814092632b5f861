/*
 * Fills the stage-clear screen's stage name and starts its animation by activating the animation
 * object.
 */
using UnityEngine;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class StageClearUIController : MonoBehaviour
    {
        public Text textStageName;
        public GameObject gobjAnimation;

        public void Init(StageListData staticStageData)
        {
            textStageName.text = LocalizedTextDataManager.Instance.Find(staticStageData.NameID).Text;
            // Line breaks in the name become full-width spaces (U+3000), so the name shows on one
            // line.
            textStageName.text = textStageName.text.Replace("\n", "　");
        }

        public void PlayStageClearAnimation()
        {
            gobjAnimation.SetActive(true);
        }
    }
}
