/*
 * The logo page. On Start it sets the game state to Logo and wires the please-click prompt. With
 * no current stage, a click picks the stage table's first row through StageService; otherwise it
 * loads the GamePlay scene.
 */
using Leaf.Data;
using Leaf.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Leaf
{
    public class LogoPage : PageBase
    {
        private const string GAME_PLAY_SCENE = "GamePlay";
        [SerializeField]
        private PleaseClickUIController pleaseClickUIController;
        public override GameState.State PageStage { get { return GameState.State.Logo; } }

        void Start()
        {
            GameState.ChangeState(PageStage);
            pleaseClickUIController.onClick = OnClickStart;
        }

        private void OnClickStart()
        {
            if (StageState.NowStageID == 0)
            {
                // "First" means first in the dictionary's enumeration order. An empty stage table
                // throws IndexOutOfRangeException.
                StageService.ChoiceStage(StageListDataManager.Instance.ToArray()[0].ID);
            }
            else
            {
                SceneManager.LoadScene(GAME_PLAY_SCENE);
            }
        }
    }
}
