/*
 * One cell in the stage list. Init shows the stage's localized name and a clear mark taken from
 * the saved pass flag. The Close*Line methods each hide the connector line on one side of the
 * cell.
 */
using UnityEngine;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class StageItemUI : MonoBehaviour
    {
        [SerializeField]
        private Text textStageName;
        [SerializeField]
        private GameObject gobjClear;
        [SerializeField]
        private GameObject gobjTopLine;
        [SerializeField]
        private GameObject gobjBottomLine;
        [SerializeField]
        private GameObject gobjLeftLine;
        [SerializeField]
        private GameObject gobjRightLine;

        public void Init(StageListData staticStageData)
        {
            textStageName.text = LocalizedTextDataManager.Instance.Find(staticStageData.NameID).Text;
            // The pass flag is read only here, so a cell keeps its old mark after a clear until
            // Init runs again.
            gobjClear.SetActive(StageDataDynamic.Instance.GetStagePass(staticStageData.ID));
        }

        public void CloseTopLine()
        {
            gobjTopLine.SetActive(false);
        }

        public void CloseBottomLine()
        {
            gobjBottomLine.SetActive(false);
        }

        public void CloseLeftLine()
        {
            gobjLeftLine.SetActive(false);
        }

        public void CloseRightLine()
        {
            gobjRightLine.SetActive(false);
        }
    }
}
