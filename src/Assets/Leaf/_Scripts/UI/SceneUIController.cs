/*
 * Replaces the scene background and its name label. Init does this for a given scene ID, and the
 * GoToScene event does it again with the ID carried in the event data. The background prefab is
 * looked up under Prefabs/Scenes by the scene row's Background value.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Event;
using Leaf.Data;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class SceneUIController : MonoBehaviour
    {
        private const string SCENE_PATH = "Prefabs/Scenes";
        public Transform transScene;
        public Text textSceneName;

        private void Awake()
        {
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.GoToScene, OnGoToScene);
        }

        private void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.GoToScene, OnGoToScene);
        }

        public void Init(int sceneID)
        {
            UpdateUI(sceneID);
        }

        private void OnGoToScene(object eventData)
        {
            UpdateUI(eventData.ToInt());
        }

        private void UpdateUI(int sceneID)
        {
            foreach (Transform transChild in transScene)
            {
                Destroy(transChild.gameObject);
            }
            // Detaching now, rather than waiting for the deferred Destroy, takes the old scene out
            // of transScene before the new one is added.
            transScene.DetachChildren();

            SceneListData staticSceneData = SceneListDataManager.Instance.Find(sceneID);
            string scenePath = string.Format("{0}/{1}", SCENE_PATH, staticSceneData.Background);
            GameObject gobjScene = Instantiate(Resources.Load(scenePath)) as GameObject;
            gobjScene.transform.SetParent(transScene, false);

            // NameID 0 marks a scene with no name: the label is blanked without a text lookup.
            textSceneName.text = staticSceneData.NameID == 0 ? string.Empty : LocalizedTextDataManager.Instance.Find(staticSceneData.NameID).Text;
        }
    }
}
