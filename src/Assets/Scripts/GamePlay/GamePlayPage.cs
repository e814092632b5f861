/*
 * Runs the gameplay screen. Start loads the current stage, initialises each sub-controller,
 * broadcasts the GamePlay state, schedules music, draws the current talk and, if a scene was
 * saved, requests a jump to it. Dialogue advances through StageState: showing a talk fires its
 * FirstEventID, and leaving it fires its LastEventID. An event with TypeID 0 goes through
 * StageState.UpdateEvent, and any other TypeID opens the choice list behind a mask. Event center
 * listeners let outside code jump to a talk or move the dialogue onto the tip layer; they are
 * added in Awake and removed in OnDestroy.
 */
using Leaf.Audio;
using Leaf.Data;
using Leaf.Event;
using Leaf.UI;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;

namespace Leaf
{
    public class GamePlayPage : PageBase
    {
        /// <summary>
        /// Shown while a choice list is open; hidden when a choice is made or a countdown times
        /// out.
        /// </summary>
        public Image imgMask;
        public SceneUIController sceneUIController;
        public StageAndBagUIController stageAndBagUIController;
        public RoleUIController roleUIController;
        public TalkUIController talkUIController;
        public ChoiceItemListUIController choiceItemListUIController;
        public GameOverUIController gameOverUIController;
        public StageClearUIController stageClearUIController;
        public StageInfoUIController stageInfoUIController;
        public EffectUIController effectUIController;
        public CountdownUIController countdownUIController;
        /// <summary>
        /// Role and talk UI are reparented between these two layers: the normal layer when no talk
        /// is showing, the tip layer when a TipTalk event arrives.
        /// </summary>
        public Transform transNormalTalkStateLayer;
        public Transform transTipTalkStateLayer;
        public override GameState.State PageStage { get { return GameState.State.GamePlay; } }

        /// <summary>
        /// Each AddListener here is paired with a RemoveListener in OnDestroy, so a destroyed page
        /// stops receiving notifications. TalkEvent is routed to OnSceneObjectEvent.
        /// </summary>
        protected override void Awake()
        {
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.TalkEvent, OnSceneObjectEvent);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.SceneObjectShowEvent, OnSceneObjectShowEvent);
            EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.TipTalk, OnTipTalk);
        }

        void Start()
        {
            StageListData stageData = StageListDataManager.Instance.Find(StageState.NowStageID);
            // A talk ID of 0 means no talk is in progress, so the stage's start talk is used; a
            // non-zero ID is kept, which resumes the saved position.
            if(StageState.NowTalkID == 0)
            {
                StageState.SetTalk(stageData.StartTalkID);
            }

            sceneUIController.Init(stageData.StartSceneID);
            stageAndBagUIController.Init(stageData);
            stageClearUIController.Init(stageData);
            stageInfoUIController.Init(stageData);
            roleUIController.Init();
            AudioResources.Instance.Init(StageState.NowStageID);
            GameState.ChangeState(PageStage);
            AudioService.StopMusic();
            // Invoke looks the method up by name, so renaming PlayMusic silently stops the music.
            // The 4-second delay follows the StopMusic call above.
            Invoke("PlayMusic", 4);
            UpdateUI();

            // A saved scene of -1 means none; any other value is broadcast as a GoToScene payload
            // after every controller has been initialised.
            if (StageDataDynamic.Instance.GetScene() != -1)
            {
                EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.GoToScene, StageDataDynamic.Instance.GetScene());
            }
        }

        void OnDestroy()
        {
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.TalkEvent, OnSceneObjectEvent);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.SceneObjectShowEvent, OnSceneObjectShowEvent);
            EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.TipTalk, OnTipTalk);
        }

        public void OnClickStage()
        {
            UIService.OpenStageWindow();
        }

        public void OnClickWalkthrough()
        {
            Debug.Log("OnClickWalkthrough");
        }

        public void OnClickBuyCoin()
        {
            UIService.OpenCoinStoreWindow();
        }

        public void OnClickStore()
        {
            UIService.OpenStoreWindow();
        }

        public void OnClickAgain()
        {
            StageService.AgainStage();
        }

        public void OnClickNextStage()
        {
            StageService.NextStage();
        }

        /// <summary>
        /// The first click while text is still animating only finishes it; the next click advances.
        /// When an event fires, the event path has already redrawn, so UpdateUI is skipped.
        /// </summary>
        public void OnClickNextTalk()
        {
            if (talkUIController.IsPlaying)
                talkUIController.End();
            else
            {
                if (!CheckEventOrNextTalk())//無睚Key，尋找下一句話
                {
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// Without the skip unlock, opens question 20024, offering the store. Otherwise the loop
        /// fast-forwards past talks that have no effect, no first event and no last event. It stops
        /// at the first talk with any of these, or when the ID leaves the table.
        /// </summary>
        public void OnClickSkipTalk()
        {
            if (!PlayerDataDynamic.Instance.unlockSkip)
            {
                UIService.OpenQuestionWindow(20024, UIService.OpenStoreWindow, null);
                return;
            }
            while (TalkListDataManager.Instance.ContainsKey(StageState.NowTalkID) && TalkListDataManager.Instance.Find(StageState.NowTalkID).EffectID == 0 && TalkListDataManager.Instance.Find(StageState.NowTalkID).FirstEventID == 0 && TalkListDataManager.Instance.Find(StageState.NowTalkID).LastEventID == 0)
            {
                StageState.NextTalk();
            }

            // Skipping ran past the last talk; UpdateUI then closes the role and talk UI.
            if (!TalkListDataManager.Instance.ContainsKey(StageState.NowTalkID))//快轉結束直接結束
            {
                UpdateUI();
                return;
            }

            // Draws the stop talk, which fires its FirstEventID if any, finishes its text, and
            // then behaves like a next click, firing its LastEventID or advancing.
            UpdateUI();
            talkUIController.End();
            if (!CheckEventOrNextTalk())//無睚Key，尋找下一句話
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Always plays the music of the stage's start scene, not of any scene visited later.
        /// </summary>
        private void PlayMusic()
        {
            StageListData staticStageData = StageListDataManager.Instance.Find(StageState.NowStageID);
            SceneListData staticSceneData = SceneListDataManager.Instance.Find(staticStageData.StartSceneID);
            AudioService.PlayMusic(staticSceneData.Music);
        }

        private void OnSceneObjectShowEvent(object eventData)
        {
            // Maps the payload through StageState.GetNowProgress to a scene object ID; that object
            // must exist in the table. A TalkID of 0 leaves the dialogue unchanged.
            int sceneObjectID = StageState.GetNowProgress(eventData.ToInt());
            SceneObjectListData sceneObjectData = SceneObjectListDataManager.Instance.Find(sceneObjectID);
            if (sceneObjectData.TalkID != 0)
            {
                StageState.SetTalk(sceneObjectData.TalkID);
                UpdateUI();
            }
        }

        private void OnSceneObjectEvent(object eventData)
        {
            int talkID = eventData.ToInt();
            if (talkID != 0)
            {
                StageState.SetTalk(talkID);
                UpdateUI();
            }
        }

        /// <summary>
        /// 檢查EventID或NextTalk
        /// </summary>
        /// <returns></returns>
        private bool CheckEventOrNextTalk()
        {
            // Returns true when the current talk has a LastEventID, after dispatching that event.
            // Otherwise it advances to the next talk and returns false, so the caller redraws. The
            // current talk must exist in the table.
            TalkListData nowTalkData = TalkListDataManager.Instance.Find(StageState.NowTalkID);
            bool thisHappingEvent = nowTalkData.LastEventID != 0;
            if (thisHappingEvent) //有下一句未知對話事件
            {
                EventListData eventData = EventListDataManager.Instance.Find(nowTalkData.LastEventID);
                if (eventData.TypeID == 0)
                {
                    ToEventMode(eventData);
                }
                else
                {
                    ToChoiceMode(eventData);
                }
            }
            else
            {
                StageState.NextTalk();
            }
            return thisHappingEvent;
        }

        /// <summary>
        /// 更新對話畫面
        /// </summary>
        private void UpdateUI()
        {
            // An absent talk or an ID of 0 or below closes the dialogue and returns the UI to the
            // normal layer. This is the end state after the last talk.
            if (!TalkListDataManager.Instance.ContainsKey(StageState.NowTalkID) || StageState.NowTalkID <= 0)
            {
                roleUIController.Close();
                talkUIController.Close();
                OnNormalTalk();
                return;
            }
            TalkListData nowTalkData = TalkListDataManager.Instance.Find(StageState.NowTalkID);
            roleUIController.UpdateUI(nowTalkData);
            talkUIController.UpdateUI(nowTalkData);
            effectUIController.UpdateUI(nowTalkData);
            // The event fires after the talk is drawn. ToEventMode may call UpdateUI again, so
            // talk changes can chain through several rows in one call.
            if (nowTalkData.FirstEventID != 0) //有這句話有觸發事件
            {
                EventListData eventData = EventListDataManager.Instance.Find(nowTalkData.FirstEventID);
                if (eventData.TypeID == 0)
                {
                    ToEventMode(eventData);
                }
                else
                {
                    ToChoiceMode(eventData);
                }
            }
        }

        /// <summary>
        /// 進入事件模式
        /// </summary>
        private void ToEventMode(EventListData staticEventData)
        {
            // Dispatches on the state that StageState.UpdateEvent returns for this event; states
            // not listed below do nothing.
            switch (StageState.UpdateEvent(staticEventData, 0))
            {
                case StageState.State.StageClear:
                    stageClearUIController.PlayStageClearAnimation();
                    AudioService.StopMusic();
                    AudioService.StopSound();
                    break;
                case StageState.State.GameOver:
                    StageListData stageData = StageListDataManager.Instance.Find(StageState.NowStageID);
                    gameOverUIController.UpdateUI(stageData);
                    gameOverUIController.PlayGameOverAnimation();
                    // Audio is stopped before the game-over sound starts, so the new sound is not
                    // cut off by StopSound.
                    AudioService.StopMusic();
                    AudioService.StopSound();
                    AudioService.PlaySound("GameOver");
                    break;
                case StageState.State.GoToTalk:
                    UpdateUI();
                    break;
                case StageState.State.Countdown:
                    // The callback is set before BeginCountdown. On timeout it hides the mask,
                    // clears pending choices, broadcasts TimeOut with no payload, and then runs
                    // the countdown event stored in StageState through this same method.
                    countdownUIController.onTimeOut = delegate
                    {
                        imgMask.gameObject.SetActive(false);
                        choiceItemListUIController.ClearAllItem();
                        EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.TimeOut, null);
                        ToEventMode(StageState.StaticCountdownEventData);
                    };
                    countdownUIController.BeginCountdown();
                    UpdateUI();
                    break;
                case StageState.State.StopCountdown:
                    countdownUIController.EndCountdown();
                    break;
            }
        }

        /// <summary>
        /// Assigns onChoiceed after Init, so the choice list needs a selection from the player
        /// before the callback can run.
        /// </summary>
        private void ToChoiceMode(EventListData staticEventData)
        {
            imgMask.gameObject.SetActive(true);
            choiceItemListUIController.Init(staticEventData);
            choiceItemListUIController.onChoiceed = OnChoiceed;
        }

        /// <summary>
        /// Redraws first and removes the mask afterwards, so the talk the choice leads to is
        /// already in place when the mask is removed.
        /// </summary>
        private void OnChoiceed()
        {
            UpdateUI();
            imgMask.gameObject.SetActive(false);
        }

        private void OnNormalTalk()
        {
            roleUIController.transform.SetParent(transNormalTalkStateLayer, false);
            talkUIController.transform.SetParent(transNormalTalkStateLayer, false);
        }

        /// <summary>
        /// The payload is ignored; the reverse move happens in OnNormalTalk when UpdateUI finds no
        /// talk to show.
        /// </summary>
        private void OnTipTalk(object eventData)
        {
            roleUIController.transform.SetParent(transTipTalkStateLayer, false);
            talkUIController.transform.SetParent(transTipTalkStateLayer, false);
        }
    }
}
