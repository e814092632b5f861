/*
 * Keeps the player's stage progress in the key-value store of DynamicBase: the current stage and
 * talk, stage pass and unlock flags, reward and leaf flags, scene-object pass flags, the last
 * scene and a restart flag. Per-ID flags use keys built from a constant prefix, an underscore and
 * the ID. Init creates the single instance. Its constructor copies the saved stage and talk into
 * StageState and, if a restart flag was saved, runs Reset, which clears per-run progress and
 * reloads them.
 */
using EvtaRio.Library;
using System.Linq;
using Leaf.Data;
using Leaf.Event;

namespace Leaf.Data
{
    public class StageDataDynamic : DynamicBase
    {
        public static StageDataDynamic Instance;
        const string STAGE_UNLOCK_KEY = "STAGE_UNLOCK_KEY";
        const string STAGE_PASS_KEY = "STAGE_PASS_KEY";
        const string STAGE_NOW_KEY = "STAGE_NOW_KEY";
        const string TALK_NOW_KEY = "TALK_NOW_KEY";
        const string SCENE_OBJECT_KEY = "SCENE_OBJECT_KEY";
        const string RESTART_KEY = "RESTART_KEY";
        const string REWARD_PASS_KEY = "REWARD_PASS_KEY";
        const string SCENE_KEY = "SCENE_KEY";
        const string LEAF_KEY = "LEAF_KEY";

        /// <summary>
        /// Reset, reached from here, calls ItemDataDynamic.Instance, so ItemDataDynamic must be
        /// initialised first, as DynamicDataLoader does.
        /// </summary>
        public StageDataDynamic()
        {
            InitNowStage();
            InitNowTalk();
            InitRestartStage();
        }

        public static void Init()
        {
            Instance = new StageDataDynamic();
        }

        /// <summary>
        /// Clears the scene-object flags, the current talk (set to 0), the restart flag and the
        /// saved scene, then reloads StageState. The current stage and the stage pass, unlock,
        /// reward and leaf flags are kept.
        /// </summary>
        public void Reset()
        {
            DeleteSceneObject();
            DeleteTalk();
            DeleteRestartStage();
            DeleteScene();

            // The stage key is not cleared, so NowStageID keeps its saved value, while NowTalkID
            // becomes 0.
            InitNowStage();
            InitNowTalk();

            ItemDataDynamic.Instance.Reset();
        }

        public void SaveNowPlayStage(int stageID)
        {
            var pass = GetNowStageFileName();
            SetInt(pass, stageID);
        }

        public void SaveNowPlayTalk(int talkID)
        {
            var pass = GetNowTalkFileName();
            SetInt(pass, talkID);
        }

        public void SaveStagePass(int stageID)
        {
            var pass = GetStagePassFileName(stageID);
            SetBool(pass, true);
        }

        public void SaveSceneObjectPass(int sceneObjectID)
        {
            var pass = GetSceneObjectFileName(sceneObjectID);
            SetBool(pass, true);
            // Listeners learn of the pass at once, and SceneObjectListDataManager reads these
            // flags when it decides unlocks.
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.SceneObjectPass, sceneObjectID);
        }

        public void SaveRestartStage()
        {
            // InitRestartStage reads this flag at the next construction and then resets progress.
            SetBool(RESTART_KEY, true);
        }

        public void SaveStageUnlock(int stageID)
        {
            var unlockKey = GetUnlockStageName(stageID);
            SetBool(unlockKey, true);
        }

        public void SaveRewardState(int eventID)
        {
            var unlockKey = GetRewardPassName(eventID);
            SetBool(unlockKey, true);
        }

        public void SaveScene(int sceneID)
        {
            SetInt(SCENE_KEY, sceneID);
        }

        public void SaveLeafIsGet(int leafID)
        {
            var unlockKey = GetLeafName(leafID);
            SetBool(unlockKey, true);
        }

        public bool GetStagePass(int stageID)
        {
            var pass = GetStagePassFileName(stageID);
            bool isPass = GetBool(pass, false);
            return isPass;
        }

        public bool GetSceneObjectPass(int sceneObjectID)
        {
            var pass = GetSceneObjectFileName(sceneObjectID);
            bool isPass = GetBool(pass, false);
            return isPass;
        }

        public bool GetStageUnlock(int stageID)
        {
            var unlockKey = GetUnlockStageName(stageID);
            bool isUnlock = GetBool(unlockKey, false);
            return isUnlock;
        }

        public bool GetRewardState(int eventID)
        {
            var unlockKey = GetRewardPassName(eventID);
            bool isPass = GetBool(unlockKey, false);
            return isPass;
        }

        public int GetScene()
        {
            // -1 means no saved scene, and it is the same value DeleteScene writes.
            int sceneID = GetInt(SCENE_KEY, -1);
            return sceneID;
        }

        public bool GetLeafStatus(int leafID)
        {
            var name = GetLeafName(leafID);
            bool state = GetBool(name, false);
            return state;
        }

        public void DeleteTalk()
        {
            var talkKey = GetNowTalkFileName();
            // 0 is also the default InitNowTalk uses when the key is absent.
            SetInt(talkKey, 0);
        }

        public void DeleteSceneObject()
        {
            // Keys are deleted for every ID in the static scene-object list; flags saved for IDs
            // outside that list stay.
            foreach (var so in SceneObjectListDataManager.Instance.ToArray())
            {
                var soKey = GetSceneObjectFileName(so.ID);
                DeleteKey(soKey);
            }
        }

        public void DeleteRestartStage()
        {
            SetBool(RESTART_KEY, false);
        }

        public void DeleteScene()
        {
            SetInt(SCENE_KEY, -1);
        }

        void InitNowStage()
        {
            var stageKey = GetNowStageFileName();
            // 0 is used when no stage was saved.
            StageState.NowStageID = GetInt(stageKey, 0);
        }

        void InitNowTalk()
        {
            var talkKey = GetNowTalkFileName();
            StageState.NowTalkID = GetInt(talkKey, 0);
        }

        void InitRestartStage()
        {
            if (GetBool(RESTART_KEY, false))
            {
                // A saved restart request is carried out once at startup, and Reset clears the
                // flag, so the next start loads normally.
                Reset();
            }
        }

        string GetStagePassFileName(int stageID)
        {
            // Example: stage 3 gives the key "STAGE_PASS_KEY_3".
            return string.Format("{0}_{1}", STAGE_PASS_KEY, stageID);
        }

        string GetNowStageFileName()
        {
            // The current stage and talk use fixed keys, so only one of each is stored.
            return STAGE_NOW_KEY;
        }

        string GetNowTalkFileName()
        {
            return TALK_NOW_KEY;
        }

        string GetSceneObjectFileName(int sceneObjectID)
        {
            return string.Format("{0}_{1}", SCENE_OBJECT_KEY, sceneObjectID);
        }

        string GetUnlockStageName(int stageID)
        {
            return string.Format("{0}_{1}", STAGE_UNLOCK_KEY, stageID);
        }

        string GetRewardPassName(int eventID)
        {
            return string.Format("{0}_{1}", REWARD_PASS_KEY, eventID);
        }

        string GetLeafName(int leafID)
        {
            return string.Format("{0}_{1}", LEAF_KEY, leafID);
        }
    }
}
