/*
 * Holds the current stage's play state in static fields and runs table-driven events. UpdateEvent
 * reads the choice slots ChoiceEvent_1..4 and ChoiceValue_1..4 from an EventListData row by
 * reflection. Each slot can jump to a talk, grant an item, mark a scene object passed, start a
 * countdown or clear the stage. Talk changes are saved and broadcast as UpdateTalk, and item
 * choice and use go out as ChoiceedItem and UseItem events.
 */
using EvtaRio.Library;
using Leaf.Data;
using Leaf.Event;

namespace Leaf
{
    public class StageState
    {
        public enum State
        {
            None = 0,
            GoToTalk = 1,
            GetItem = 2,
            SceneObjectPass = 3,
            Countdown = 4,
            StopCountdown = 5,
            StageClear = 6,
            GameOver = 7,
        }

        private const string CHOICE_EVENT = "ChoiceEvent_";
        private const string CHOICE_VALUE = "ChoiceValue_";

        public static int NowStageID;
        public static int NowTalkID;
        public static int NowChoiceedItemID;
        public static int NowChoiceedObjectID;
        /// <summary>
        /// Set from a Countdown slot's value, together with StaticCountdownEventData.
        /// </summary>
        public static int CountdownTime;
        public static EventListData StaticCountdownEventData;
        public static int UnlockStageID; //StageClear解鎖的關卡

        public static void SetTalk(int talkID)
        {
            NowTalkID = talkID;
            // The talk is saved before the notify, so listeners that read the saved progress see
            // the new talk.
            StageDataDynamic.Instance.SaveNowPlayTalk(talkID);
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.UpdateTalk, talkID);
        }

        public static void NextTalk()
        {
            // The next line of a talk is the current talk ID plus 1.
            SetTalk(NowTalkID + 1);
        }

        public static void ChoiceedItem(int itemID, bool showWindow = false)
        {
            // Without showWindow, the choice is only recorded and no event is raised.
            NowChoiceedItemID = itemID;
            if (showWindow)
            {
                EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChoiceedItem, itemID);
            }
        }

        public static void UseItem()
        {
            // Listeners receive the item ID before it is cleared. Afterwards no item is chosen
            // (0).
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.UseItem, NowChoiceedItemID);
            NowChoiceedItemID = 0;
        }

        public static int GetNowProgress(int sceneObjectID)
        {
            SceneObjectListData staticData = SceneObjectListDataManager.Instance.Find(sceneObjectID);
            // A NothingID of 0 means the object has no alternate form. Otherwise, once the object
            // is saved as passed, its NothingID replaces it.
            if (staticData.NothingID != 0 && StageDataDynamic.Instance.GetSceneObjectPass(sceneObjectID))
            {
                return staticData.NothingID;
            }
            return sceneObjectID;
        }

        /// <summary>
        /// index 1~4 執行該選項, 0 依序執行全部
        /// </summary>
        public static State UpdateEvent(EventListData staticEventData, int index)
        {
            State lastState = State.None;
            int first = index == 0 ? 1 : index;
            int last = index == 0 ? 4 : index;
            // Example with slots [GoToTalk 10, GetItem 5, None, StageClear 3] and index 0. Talk 10
            // is set and item 5 is added. Slot 3 is skipped without changing lastState. The stage
            // is then cleared, stage 3 is unlocked, and StageClear is returned.
            for (int i = first; i <= last; i++)
            {
                // The slot number is cast straight to State. StopCountdown, GameOver, or a number
                // outside the enum matches no case and only becomes lastState.
                State state = (State)GetSlot(staticEventData, CHOICE_EVENT, i);
                int value = GetSlot(staticEventData, CHOICE_VALUE, i);
                switch (state)
                {
                    case State.None:
                        continue;
                    case State.GoToTalk:
                        SetTalk(value);
                        break;
                    case State.GetItem:
                        ItemDataDynamic.Instance.AddItemID(value);
                        AudioService.PlaySound("GetItem");
                        break;
                    case State.SceneObjectPass:
                        StageDataDynamic.Instance.SaveSceneObjectPass(value);
                        break;
                    case State.Countdown:
                        //時間到時執行剩下的事件
                        StaticCountdownEventData = staticEventData.Clone();
                        // Slots 1 through i are cleared, including the Countdown slot itself, so
                        // running the copy at timeout applies only the later slots. For example, a
                        // Countdown in slot 2 clears slots 1 and 2 and keeps 3 and 4.
                        for (int j = 1; j <= i; j++)
                        {
                            ClearSlot(StaticCountdownEventData, CHOICE_EVENT, j);
                            ClearSlot(StaticCountdownEventData, CHOICE_VALUE, j);
                        }
                        CountdownTime = value;
                        // Returns at once: the later slots wait for the countdown, and the talk
                        // moves on one line.
                        NextTalk();
                        return state;
                    case State.StageClear:
                        StageDataDynamic.Instance.SaveStagePass(NowStageID);
                        ItemDataDynamic.Instance.SaveContinueItem();
                        // Value 0 means there is no stage to unlock. UnlockStageID is still set,
                        // to 0, so an ID left from an earlier clear does not remain.
                        if (value != 0)
                        {
                            StageDataDynamic.Instance.SaveStageUnlock(value);
                        }
                        UnlockStageID = value;
                        break;
                }
                lastState = state;
            }
            return lastState;
        }

        private static int GetSlot(EventListData staticEventData, string name, int index)
        {
            // The field name is built from the prefix and index, so "ChoiceEvent_" and 3 give
            // ChoiceEvent_3. A name with no such field makes GetField return null, and GetValue
            // then throws.
            return typeof(EventListData).GetField(name + index).GetValue(staticEventData).ToInt();
        }

        private static void ClearSlot(EventListData staticEventData, string name, int index)
        {
            // Writes a boxed int 0, so this works only for int-typed slot fields.
            typeof(EventListData).GetField(name + index).SetValue(staticEventData, 0);
        }
    }
}
