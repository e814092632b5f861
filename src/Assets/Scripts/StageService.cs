/*
 * Starts a stage only when there is enough energy, otherwise offers the store. On success it
 * deducts energy, records and saves the stage, resets stage data and loads the gameplay scene;
 * replay and next-stage both go through this same path.
 */
namespace Leaf
{
	using UnityEngine.SceneManagement;
	using Leaf.Data;
	
	public class StageService
	{
		private const string GAME_PLAY_SCENE = "GamePlay";

		public static void ChoiceStage(int stageID)
		{
			if(!EnergyService.CheckPlayStageByEnergy(stageID))
			{
				// Not enough energy: ask the question with text 20022, and open the store if
				// accepted; nothing else changes.
				UIService.OpenQuestionWindow(20022, UIService.OpenStoreWindow, null);
				return;
			}
			EnergyService.DeductionEnergyForStage();
			StageState.NowStageID = stageID;
			StageState.NowChoiceedItemID = 0;
			StageDataDynamic.Instance.SaveNowPlayStage(stageID);
			StageDataDynamic.Instance.SaveStageUnlock(stageID);
			StageDataDynamic.Instance.Reset();
			SceneManager.LoadScene(GAME_PLAY_SCENE);
		}

		public static void AgainStage()
		{
			// Replaying goes through ChoiceStage, so it costs energy again.
			ChoiceStage(StageState.NowStageID);
		}

		public static void NextStage()
		{
			// Zero means no next stage has been unlocked, so nothing happens.
			if(StageState.UnlockStageID != 0)
			{
				ChoiceStage(StageState.UnlockStageID);
			}
		}
	}
}
