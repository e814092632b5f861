/*
 * A button tied to one scene ID. On Start it shows the scene's localized name. On click it
 * broadcasts a GoToScene event carrying the ID and then saves the ID as the current scene.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Event;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class GoToSceneUI : MonoBehaviour
    {
        public int sceneID;
        public Text textSceneName;

        private void Start()
        {
            UpdateUI();
        }

        public void OnClcikGoToScene()
        {
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.GoToScene, sceneID);
            StageDataDynamic.Instance.SaveScene(sceneID);
        }

        private void UpdateUI()
        {
            // The text field is optional; without it the button can still be clicked, but no name
            // is shown.
            if (textSceneName == null)
            {
                return;
            }

            SceneListData staticSceneData = SceneListDataManager.Instance.Find(sceneID);
            textSceneName.text = LocalizedTextDataManager.Instance.Find(staticSceneData.NameID).Text;
        }
    } 
}
