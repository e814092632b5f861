using UnityEngine;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class StageInfoUIController : MonoBehaviour
    {
        public Text textStageName;

        public void Init(StageListData staticStageData)
        {
            textStageName.text = LocalizedTextDataManager.Instance.Find(staticStageData.NameID).Text;
        }
    }
}
