/*
 * Checks the rules behind the jobs by calling the game's classes directly. Most tests launch
 * through Game.At so the tables and the save are loaded. They then call the static StageState, the
 * Instance singletons and the services, and assert on what those return. The steps within a test
 * build on one another's state, so their order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvtaRio.Library;
using Leaf.Data;
using Xunit;

namespace Leaf.Tests
{
    /// <summary>
    /// The rules, branches and error paths the jobs rest on, on the game's classes once a launch has loaded the tables.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// A key type used only by the EventCenter test.
        /// </summary>
        private enum Key
        {
            A,
        }

        [Fact]
        public void StageState_UpdateEventRunsSlotsAndKeepsTheCountdownRest()
        {
            // At(27) loads the tables and the save that the static StageState works on.
            Game.At(27);
            // Event 8 returns Countdown and sets 30 seconds, talk 28, and items 5 and 6 in bag
            // slots 0 and 1.
            EventListData countdown = EventListDataManager.Instance.Find(8);
            Assert.Equal(StageState.State.Countdown, StageState.UpdateEvent(countdown, 0));
            // The kept rest clears slots 1 to 3 and holds event 7 in slot 4, while the table row
            // still has 4 in slot 3, so the rest is not that row. Running the rest ends in
            // GameOver.
            EventListData rest = StageState.StaticCountdownEventData;
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 7 }, new[] { rest.ChoiceEvent_1, rest.ChoiceValue_1, rest.ChoiceEvent_2, rest.ChoiceValue_2, rest.ChoiceEvent_3, rest.ChoiceValue_3, rest.ChoiceEvent_4 });
            Assert.Equal(4, countdown.ChoiceEvent_3);
            Assert.Equal(new[] { 30, 28, 5, 6 }, new[] { StageState.CountdownTime, StageState.NowTalkID, ItemDataDynamic.Instance.GetItemID(0), ItemDataDynamic.Instance.GetItemID(1) });
            Assert.Equal(StageState.State.GameOver, StageState.UpdateEvent(rest, 0));

            // A choice event follows the picked slot: slot 1 goes to talk 5 and slot 0 to talk 8.
            EventListData choice = EventListDataManager.Instance.Find(1);
            Assert.Equal(StageState.State.GoToTalk, StageState.UpdateEvent(choice, 1));
            Assert.Equal(5, StageState.NowTalkID);
            StageState.UpdateEvent(choice, 0);
            Assert.Equal(8, StageState.NowTalkID);

            // Event 11 clears the stage, marks stage 1 passed, leaves the unlocked stage at 0 and
            // sets the continue status of item 6.
            Assert.Equal(StageState.State.StageClear, StageState.UpdateEvent(EventListDataManager.Instance.Find(11), 0));
            Assert.True(StageDataDynamic.Instance.GetStagePass(1));
            Assert.Equal(0, StageState.UnlockStageID);
            Assert.True(ItemDataDynamic.Instance.GetContinueItemStatus(6));
        }

        [Fact]
        public void EventCenter_ListenerRemovedDuringNotifyIsSkipped()
        {
            // first is declared as null before its lambda so that the lambda can remove itself.
            List<string> calls = new List<string>();
            Action<object> second = data => calls.Add("second");
            Action<object> first = null;
            first = data =>
            {
                calls.Add("first " + data);
                EventCenter<Key, object>.RemoveListener(Key.A, first);
                EventCenter<Key, object>.RemoveListener(Key.A, second);
            };
            EventCenter<Key, object>.AddListener(Key.A, first);
            EventCenter<Key, object>.AddListener(Key.A, second);
            // During the first Notify the first listener removes both, so the second is skipped in
            // that same pass. The no-data Notify then reaches nobody, leaving only first 1.
            EventCenter<Key, object>.Notify(Key.A, 1);
            EventCenter<Key, object>.Notify(Key.A);
            Assert.Equal(new[] { "first 1" }, calls);
        }

        [Fact]
        public void Tables_FindAbsentShopTypesAndUnlockedObjects()
        {
            Game.At(27);
            // An ID missing from the talk table gives null rather than an exception.
            Assert.Null(TalkListDataManager.Instance.Find(7));

            // IDs are joined in the order GetShopTypeDatas returns them; each shop type yields a
            // different set, and type 0 yields five.
            Func<int, string> shop = type => string.Join(",", IAPItemListDataManager.Instance.GetShopTypeDatas(type).Select(d => d.ID));
            Assert.Equal("leaf.coin90.twm,leaf.coin400.twm", shop(4));
            Assert.Equal("leaf.coin90.google,leaf.coin90.apple,leaf.coin400", shop(3));
            Assert.Equal("leaf.coin90.google,leaf.coin400", shop(1));
            Assert.Equal(5, IAPItemListDataManager.Instance.GetShopTypeDatas(0).Length);

            // Object 6 stays locked until object 5 is saved as passed.
            Assert.True(SceneObjectListDataManager.Instance.GetIDIsUnlock(1));
            Assert.False(SceneObjectListDataManager.Instance.GetIDIsUnlock(6));
            StageDataDynamic.Instance.SaveSceneObjectPass(5);
            Assert.True(SceneObjectListDataManager.Instance.GetIDIsUnlock(6));
        }

        [Fact]
        public void SaveData_ReusesEmptiedSlotsClampsAmountsAndAnswersPassedObjects()
        {
            // Slot 0 holds item 1 and slot 1 holds item 2. After slot 0 is deleted, item 4 refills
            // it and item 6 takes the next empty slot, 2, leaving slot 3 at 0; the relaunch shows
            // this was saved.
            Game game = Game.At(27, "ITEM_KEY_0:1,ITEM_KEY_1:2");
            ItemDataDynamic.Instance.DeleteItem(0);
            ItemDataDynamic.Instance.AddItemID(4);
            ItemDataDynamic.Instance.AddItemID(6);
            game.Relaunch();
            Assert.Equal(new[] { 4, 2, 6, 0 }, Enumerable.Range(0, 4).Select(ItemDataDynamic.Instance.GetItemID));

            // Setting 150 tips stores 99, and setting -3 energy stores 0.
            PlayerDataDynamic.Instance.SetTip(150);
            Assert.Equal(99, PlayerDataDynamic.Instance.GetTip());
            PlayerDataDynamic.Instance.SetEnergy(-3);
            Assert.Equal(0, PlayerDataDynamic.Instance.energyAmount);

            // After objects 1 and 5 are passed, their progress reads 2 and 5, and the unpassed
            // object 4 reads 4.
            StageDataDynamic.Instance.SaveSceneObjectPass(1);
            StageDataDynamic.Instance.SaveSceneObjectPass(5);
            Assert.Equal(new[] { 2, 5, 4 }, new[] { StageState.GetNowProgress(1), StageState.GetNowProgress(5), StageState.GetNowProgress(4) });
        }

        [Fact]
        public void StageService_ReplayAndNextStageLeaveNoStaleState()
        {
            // Replaying the stage after selecting an item leaves no item selected a second later.
            Game game = Game.At(27, "ITEM_KEY_0:6");
            game.Run("click Bag_0", "click CloseItem");
            StageService.AgainStage();
            game.Run("wait 1");
            int selected = StageState.NowChoiceedItemID;

            // Advancing from talk 112 to the next stage leaves stage 2 current and energy at 12,
            // and prints no error within five seconds.
            game = Game.At(112, "ITEM_KEY_0:5");
            string text = game.Run("talk", "click NextStage", "wait 5");
            Assert.Equal(new[] { 0, 2, 12 }, new[] { selected, StageState.NowStageID, PlayerDataDynamic.Instance.energyAmount });
            Assert.DoesNotContain("[Error]", text);
        }
    

        [Fact]
        public void Energy_ChecksAskForEnergyUntilVipIsBought()
        {
            // At 0 energy a Desk check asks for energy, and stage 2 cannot be started.
            Game game = Game.At(27, "ENERGY_KEY:0,COIN_KEY:300");
            Assert.Contains("QuestionText \"Not enough energy to check. Go to the store?\"", game.Run("click Desk", "show"));
            Assert.False(EnergyService.CheckPlayStageByEnergy(2));

            // Buying Vip spends all 300 coins and removes its button. After that the Desk check
            // runs at 0 energy and stage 2 can be started.
            string screen = game.Run("click No", "click Store", "click BuyVip", "show");
            Game.Shows(screen, "DialogText \"Purchase complete!\"", "Coin \"0\"");
            Assert.DoesNotContain("BuyVip [button]", screen);
            screen = game.Run("click CloseDialog", "click CloseStore", "click Desk", "show");
            Game.Shows(screen, "TalkText \"", "Energy \"0\"");
            Assert.DoesNotContain("QuestionText", screen);
            Assert.True(EnergyService.CheckPlayStageByEnergy(2));
        }

        [Fact]
        public void Language_DefaultsToEnglishAndTextsFollowEachLanguage()
        {
            // The language state starts at 0.
            Game.At(27);
            LocalizedTextData text = LocalizedTextDataManager.Instance.Find(20023);
            List<string> texts = new List<string> { SettingDataDynamic.Instance.languageState.ToString() };
            // States 0 to 3 give the English, Traditional Chinese, Simplified Chinese and French
            // texts, and 4 gives English again. Five distinct values among the six entries show
            // that the state string and the four language texts all differ.
            for (int state = 0; state < 5; state++)
            {
                SettingDataDynamic.Instance.SetLanguage(state);
                texts.Add(text.Text);
            }
            Assert.Equal(new[] { "0", text.English, text.TraditionalChinese, text.SimplifiedChinese, text.French, text.English }, texts);
            Assert.Equal(5, texts.Distinct().Count());
        }
    }
}
