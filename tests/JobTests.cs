/*
 * Plays each job of the game end to end through the Game helper. Each test launches a save seeded
 * with PlayerPrefs ints, usually already past the Logo at a chosen talk. It then feeds click, wait
 * and show commands to the host and asserts on the printed screen text. Run returns only what was
 * printed since the previous Run, so each assertion sees just its own commands' output. Several
 * tests call Relaunch on the same save to check what survives a restart.
 */
using System;
using System.IO;
using Leaf.Data;
using Leaf.IAP;
using UnityEngine;
using Xunit;

namespace Leaf.Tests
{
    /// <summary>
    /// One test per job of the game, played through the host's scenes.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// A fresh save opens on the Logo prompt; one click starts stage 1 in the Study with energy
        /// 11 and the Painting tappable, and the Safe is not there yet.
        /// </summary>
        [Fact]
        public void Start_ClickStartsFirstStageOrContinuesSavedOne()
        {
            Game game = new Game();
            Assert.Contains("PleaseClickText \"Please click\"", game.Run("show"));
            game.Run("click PleaseClick");
            string screen = game.Run("show");
            Assert.DoesNotContain("Please", screen);
            Game.Shows(screen, "StageInfoName \"Locked In\"", "SceneName \"Study\"", "Energy \"11\"", "Painting [tap]");
            Assert.DoesNotContain("Safe", screen);

            // Talk 102 is above 100, so At seeds stage 2 and clicks past the Logo itself; the
            // seeded energy 5 replaces the 11 of a fresh save.
            screen = Game.At(102, "ENERGY_KEY:5").Run("show");
            Game.Shows(screen, "StageInfoName \"The Garden Gate\"", "Gate [tap]", "TalkName \"Ren\"", "Energy \"5\"");

            // Unity binds a scene's script, such as the loaders on LeafSystem, by the file named as its class.
            string src = Path.Combine(AppContext.BaseDirectory, "../../../../src");
            // Every non-nested, non-generic MonoBehaviour subclass in the game's assembly must
            // match exactly one file named after it under src. That path is taken relative to the
            // test binaries' folder, and the type name is the assertion message.
            foreach (Type type in typeof(DynamicDataLoader).Assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(MonoBehaviour)) && !type.IsNested && !type.IsGenericTypeDefinition)
                {
                    Assert.True(Directory.GetFiles(src, type.Name + ".cs", SearchOption.AllDirectories).Length == 1, type.Name);
                }
            }
        }

        [Fact]
        public void Story_AdvancesTalksWithNameRolesAndStyle()
        {
            // Talk 1 is narration: its text is drawn in #FFD966 and neither a speaker name nor the
            // role panels show.
            Game game = Game.At(1);
            string screen = game.Run("show");
            Assert.Matches("TalkText \"The [^\"]*\" #FFD966", screen);
            Game.Hides(screen, "TalkName", "RoleTalk_In");
            Assert.Contains("TalkText \"The study door slams shut behind Leaf and Ren. Click. Locked.\"", game.Run("click NextTalk", "show"));

            // The third talk has Ren speaking and the narration colour is gone. The pattern needs
            // the left role and its face before the right role and its face, with any whitespace
            // between the printed lines.
            screen = game.Run("click NextTalk", "show");
            Game.Shows(screen, "TalkName \"Ren\"", "TalkText \"Hey");
            Assert.Matches("LeftRole {RoleTalk_In}\\s+Face <Role_001_5>\\s+RightRole {RoleTalk_In}\\s+Face <Role_002_3>", screen);
            Assert.DoesNotContain("#FFD966", screen);
        }

        [Fact]
        public void Skip_JumpsToLineWithEffectOrEventElseOffersStore()
        {
            // Without the Skip item, Skip asks first and Yes opens the store.
            Game game = Game.At(1);
            Assert.Contains("QuestionText \"Skipping talks needs the Skip item. Go to the store?\"", game.Run("click Skip", "show"));
            Assert.Contains("CloseStore [button]", game.Run("click Yes", "show"));

            // With one Skip item, Skip lands on the Hey! line before any answers show; a second
            // Skip plus one second of waiting reaches the question with its answer buttons.
            game = Game.At(1, "SKIP_KEY:1");
            string screen = game.Run("click Skip", "show");
            Assert.Contains("TalkText \"Hey!", screen);
            Assert.DoesNotContain("ChoiceText", screen);
            screen = game.Run("click Skip", "wait 1", "show");
            Game.Shows(screen, "TalkText \"What do we do, Leaf?\"", "ChoiceText \"Search the room\"");
        }

        [Fact]
        public void Effects_PlayMusicSoundFlashVibrationAndCGWindow()
        {
            // Talk 42 starts the looping danger music, a sound, a vibration, a flash and the CG
            // window at once; CloseCG removes only the window.
            Game game = Game.At(42);
            string screen = game.Run("show");
            Game.Shows(screen, "[Audio] BGM_Danger (loop)", "[Audio] Fire", "[Handheld] Vibrate", "{Effect_Flash}", "CGImage <CG_001>");
            Assert.DoesNotContain("CGImage", game.Run("click CloseCG", "show"));

            // Vibrator off is saved with the settings: after a relaunch the same talk replays its
            // sound but no longer vibrates.
            game.Run("click Store", "click Vibrator", "click CloseStore");
            game.Relaunch();
            screen = game.Run("click PleaseClick");
            Assert.Contains("[Audio] Fire", screen);
            Assert.DoesNotContain("Vibrate", screen);
        }

        [Fact]
        public void Choices_ShowAnswersAndRunThePickedSlot()
        {
            Game game = Game.At(4);
            // One talk command and a second of waiting bring up both answers of the question talk.
            string screen = game.Run("talk", "wait 1", "show");
            Game.Shows(screen, "ChoiceText \"Search the room\"", "ChoiceText \"Climb out of the window\"");

            // Slot numbers follow the printed order: the window answer is slot 1 when Climb prints
            // before Search, and slot 2 otherwise. The six-second wait lets the picked slot's talk
            // appear.
            string window = screen.IndexOf("Climb") < screen.IndexOf("Search") ? "1" : "2";
            screen = game.Run("click Choice " + window, "wait 6", "show");
            Assert.DoesNotContain("ChoiceText", screen);
            Assert.Contains("TalkText \"I'll climb out of the window... The ledge is crumbling!\"", screen);
        }

        [Fact]
        public void Events_RunTheTalksFirstAndLastEvents()
        {
            // Advancing from talk 11 plays GetItem and puts the flashlight into bag slot 0 as a
            // cloned image.
            Game game = Game.At(11);
            string screen = game.Run("talk", "show");
            Game.Shows(screen, "[Audio] GetItem", "Bag_0 [button]\n      Image_002(Clone) <Flashlight>", "TalkText \"It has");

            // Tapping the Painting and advancing plays Change and swaps the Painting for the Safe.
            Assert.Contains("[Audio] Change", game.Run("talk", "click Painting", "talk"));
            screen = game.Run("show");
            Assert.Contains("Safe [tap]", screen);
            Assert.DoesNotContain("Painting", screen);
            Assert.Contains("TalkText \"It nee", screen);

            // A stage continued at talk 25 shows the lit flashlight.
            Assert.Contains("<LitFlashlight>", Game.At(25).Run("show"));
        }

        [Fact]
        public void Countdown_TimesOutStopsAndRestartsTheStage()
        {
            // Each call builds its own game at talk 27 with SCENE_OBJECT_KEY_5 set and item 4 in
            // bag slot 0. It then uses that item on the Safe and advances once, which starts the
            // countdown.
            Func<Game> safeOpened = () =>
            {
                Game opened = Game.At(27, "SCENE_OBJECT_KEY_5:1,ITEM_KEY_0:4");
                opened.Run("click Bag_0", "click CloseItem", "click Safe", "talk");
                return opened;
            };
            Game game = safeOpened();
            Assert.Contains("CountdownTime \"30\"", game.Run("show"));
            // Each waited second takes one off, so two seconds turn 30 into 28.
            Assert.Contains("CountdownTime \"28\"", game.Run("wait 2", "show"));
            // Reaching the front door before time is up plays the door-opening talk. A further
            // 30-second wait then shows neither the countdown nor Game Over, so the countdown
            // stopped.
            game.Run("click CloseCG", "talk", "talk", "click GoToHallway", "click Bag_1", "click CloseItem", "click FrontDoor");
            string screen = game.Run("wait 30", "show");
            Assert.Contains("TalkText \"The key turns... The door swings open!\"", screen);
            Game.Hides(screen, "Countdown", "Game Over");

            game = safeOpened();
            // 29 seconds leave 1, and the thirtieth ends the stage in Game Over.
            Assert.Contains("CountdownTime \"1\"", game.Run("wait 29", "show"));
            Assert.Contains("GameOverTitle \"Game Over\"", game.Run("wait 1", "show"));

            // A relaunch during the countdown restarts the stage: the first talk and the Painting
            // return and no bag slot 0 shows.
            game = safeOpened();
            game.Relaunch();
            screen = game.Run("click PleaseClick", "show");
            Game.Shows(screen, "TalkText \"The ", "Painting [tap]");
            Assert.DoesNotContain("Bag_0", screen);
        }

        [Fact]
        public void Scenes_MoveBetweenScenesAndRestoreOnContinue()
        {
            Game game = Game.At(27);
            // The Hallway replaces the Study's objects and offers a button back labelled Study.
            string screen = game.Run("click GoToHallway", "show");
            Game.Shows(screen, "SceneName \"Hallway\"", "FrontDoor [tap]", "GoToStudy [button]\n        Label \"Study\"");
            Assert.DoesNotContain("Desk", screen);

            // The current scene is saved, so continuing after a relaunch opens the Hallway again.
            game.Relaunch();
            screen = game.Run("click PleaseClick", "show");
            Game.Shows(screen, "SceneName \"Hallway\"", "Cupboard [tap]");
            Assert.Contains("Desk [tap]", game.Run("click GoToStudy", "show"));
        }

        [Fact]
        public void SceneObjects_CostEnergyAndAnswerByItemPassOrCloseUp()
        {
            // With SCENE_OBJECT_KEY_1 seeded, checking the Desk costs one energy, 2 to 1, and only
            // answers Nothing more here.
            Game game = Game.At(27, "ENERGY_KEY:2,SCENE_OBJECT_KEY_1:1");
            string screen = game.Run("click Desk", "click NextTalk", "show");
            Game.Shows(screen, "Energy \"1\"", "TalkText \"Nothing more here.\"");

            // The Bookshelf opens a close-up with the RedBook, and energy is still 1 afterwards.
            screen = game.Run("click NextTalk", "click Bookshelf", "show");
            Game.Shows(screen, "RedBook [tap]", "Energy \"1\"");

            // The dark Cupboard takes the last energy, 1 to 0, and plays Nothing.
            screen = game.Run("click CloseObject", "click GoToHallway", "click Cupboard", "click NextTalk", "show");
            Game.Shows(screen, "[Audio] Nothing", "TalkText \"It's pitch dark in there. I can't see a thing.\"", "Energy \"0\"");

            // At 0 energy the check is refused before any talk and the store is offered instead;
            // Yes opens it.
            screen = game.Run("click NextTalk", "click Cupboard", "show");
            Assert.Contains("QuestionText \"Not enough energy to check. Go to the store?\"", screen);
            Assert.DoesNotContain("TalkText", screen);
            Assert.Contains("CloseStore", game.Run("click Yes", "show"));
        }

        [Fact]
        public void Items_FillSelectMixAndSpend()
        {
            Game game = Game.At(27, "ITEM_KEY_0:2,ITEM_KEY_1:1");
            // Selecting slot 0 plays Click, opens the item window and marks the item as selected.
            string screen = game.Run("click Bag_0", "show");
            Game.Shows(screen, "[Audio] Click", "CloseItem [button]", "Choiceed <Choiceed>");

            // The flashlight stays selected after its window closes, so tapping the battery in
            // slot 1 mixes them. Slot 0 then holds the lit flashlight, neither source item is
            // left, and a talk begins.
            screen = game.Run("click CloseItem", "click Bag_1", "show");
            Assert.Contains("Bag_0 [button]\n      Image_003(Clone) <LitFlashlight>", screen);
            Game.Hides(screen, "Battery", "<Flashlight>");
            Assert.Contains("TalkText \"The ba", screen);

            // Using the selected lit flashlight on the Cupboard spends it, and the following talk
            // gives the brass key.
            screen = game.Run("talk", "talk", "click GoToHallway", "click Bag_0", "click CloseItem", "click Cupboard", "show");
            Assert.DoesNotContain("<LitFlashlight>", screen);
            Assert.Contains("TalkText \"With ", screen);
            Assert.Contains("<BrassKey>", game.Run("talk", "show"));
        }

        [Fact]
        public void Tips_CostTipsAndPlayTheTipOfWhatIsOpen()
        {
            // The first tip plays the open talk's tip, and the count still reads 3.
            Game game = Game.At(5, "TIP_KEY:3,ITEM_KEY_0:2,ITEM_KEY_1:3");
            string screen = game.Run("click Tip", "show");
            Game.Shows(screen, "TalkText \"Let's search the study. There has to be a way out.\"", "Tips \"3\"");

            // The count falls by one for the next talk's tip and for the selected flashlight's
            // tip. It stays at 1 for the battery, where a generic line plays, and falls to 0 for
            // the Bookshelf close-up. At 0, Tip offers the store.
            screen = game.Run("click NextTalk", "talk", "click Tip", "click NextTalk", "show");
            Game.Shows(screen, "TalkText \"That painting hangs crooked.\"", "Tips \"2\"");

            screen = game.Run("click NextTalk", "click Bag_0", "click Tip", "click NextTalk", "show");
            Game.Shows(screen, "TalkText \"The flashlight is empty. It needs a battery.\"", "Tips \"1\"");

            screen = game.Run("click NextTalk", "click CloseItem", "click Bag_1", "click Tip", "click NextTalk", "show");
            Game.Shows(screen, "TalkText \"Let's look around carefully. Something here must help us.\"", "Tips \"1\"");

            screen = game.Run("click NextTalk", "click CloseItem", "click Bookshelf", "click Tip", "click NextTalk", "show");
            Game.Shows(screen, "TalkText \"One red book sticks out from the rest.\"", "Tips \"0\"");
            Assert.Contains("QuestionText \"No tips left. Go to the store?\"", game.Run("click NextTalk", "click Tip", "show"));
        }

        [Fact]
        public void Stages_ClearNextStageGameOverAgainAndStageWindow()
        {
            // Advancing from talk 52 clears stage 1. NextStage then opens the Garden, gives the
            // SilverLocket and takes one energy, 2 to 1.
            Game game = Game.At(52, "ITEM_KEY_0:5,ENERGY_KEY:2,STAGE_UNLOCK_KEY_1:1");
            Assert.Contains("StageClearName \"Locked In\"", game.Run("talk", "show"));
            string screen = game.Run("click NextStage", "show");
            Game.Shows(screen, "SceneName \"Garden\"", "<SilverLocket>", "Energy \"1\"");

            // The stage window lists both stages in order, with the Clear mark only under the
            // cleared first one and CloseStage right after the second.
            screen = game.Run("click Stage", "show");
            Assert.Contains("Item_1 [button]\n      StageName \"Locked In\"\n      Clear \"cleared\"\n    Item_2 [button]\n      StageName \"The Garden Gate\"\n  CloseStage", screen);
            // Replaying stage 1 costs the last energy, so stage 2 is refused afterwards and the
            // store is offered.
            screen = game.Run("click Item_1", "show");
            Game.Shows(screen, "SceneName \"Study\"", "Energy \"0\"");
            Assert.Contains("Not enough energy to start this stage. Go to the store?", game.Run("click Stage", "click Item_2", "show"));

            // Advancing from talk 8 ends in Game Over. Again restarts the stage at its first talk
            // with energy 11, as on an unseeded save.
            game = Game.At(8);
            screen = game.Run("talk", "show");
            Game.Shows(screen, "[Audio] GameOver", "GameOverName \"Locked In\"");
            screen = game.Run("click Again", "show");
            Assert.DoesNotContain("Game Over", screen);
            Game.Shows(screen, "TalkText \"The ", "Energy \"11\"");
        }

        [Fact]
        public void Store_BuysWithCoinsAndTogglesSettingsAndLanguage()
        {
            // Buy 2 costs 30 of the 160 coins and sets tips to 3.
            Game game = Game.At(1, "COIN_KEY:160");
            string screen = game.Run("click Store", "click Buy 2", "show");
            Game.Shows(screen, "DialogText \"Purchase complete!\"", "Tips \"3\"", "Coin \"130\"");

            // The next two buys spend the remaining 130 coins and raise energy from 11 to 17, and
            // the Store_Skip entry no longer shows.
            screen = game.Run("click CloseDialog", "click Buy 4", "click CloseDialog", "click Buy 3", "click CloseDialog", "show");
            Assert.DoesNotContain("Store_Skip", screen);
            Game.Shows(screen, "Energy \"17\"", "Coin \"0\"");
            // With no coins left a buy offers the coin store, whose first good is X90.
            Assert.Contains("QuestionText \"Not enough coins. Buy coins?\"", game.Run("click Buy 1", "show"));
            Assert.Contains("Amount \"X90\"", game.Run("click Yes", "show"));

            // Each settings button flips its state, and Language moves to the next language. Talk
            // names and choice answers then appear in that language, and Skip now works without
            // asking.
            screen = game.Run("click CloseCoinStore", "click Music", "click Sound", "click Vibrator", "click Language", "show");
            Assert.Matches("MusicState \"off\"[\\s\\S]*SoundState \"off\"[\\s\\S]*VibratorState \"off\"[\\s\\S]*LanguageState \"繁體中文\"", screen);
            Assert.Contains("TalkName \"阿仁\"", game.Run("click CloseStore", "talk", "show"));
            Assert.Contains("ChoiceText \"搜查房間\"", game.Run("click Skip", "wait 1", "show"));
        }

        [Fact]
        public void CoinStore_ListsGoodsForShopStatusAndBillingDeclines()
        {
            // On the default shop status only the X90 good is listed. Buying it ends in Purchase
            // failed, and Restore logs that it is not supported.
            Game game = Game.At(27);
            string screen = game.Run("click BuyCoin", "show");
            Assert.Contains("Amount \"X90\"", screen);
            Assert.DoesNotContain("X400", screen);
            Assert.Contains("DialogText \"Purchase failed.\"", game.Run("click Purchase", "show"));
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", game.Run("click CloseDialog", "click Restore"));

            // Shop status 4 lists both goods with NTD prices, and buying the second one also
            // fails.
            game = Game.At(27, "", 4);
            screen = game.Run("click BuyCoin", "show");
            Game.Shows(screen, "Amount \"X90\"\n      Price \"NTD 30\"", "Amount \"X400\"\n      Price \"NTD 100\"");
            Assert.Contains("DialogText \"Purchase failed.\"", game.Run("click Purchase 2", "show"));
        }

        [Fact]
        public void Audio_FollowsSettingsAndLoopStopsAtNamedTalk()
        {
            // With music off, advancing spawns the rain sound object. After another talk and four
            // seconds the rain is gone and no garden music plays.
            Game game = Game.At(101, "MUSIC_KEY:0");
            Assert.Contains("SoundObject(Clone) (Rain)", game.Run("talk", "show"));
            string screen = game.Run("talk", "wait 4", "show");
            Game.Hides(screen, "(Rain)", "BGM_Garden");

            // Switching Music on in the store starts the garden music looping, and switching it
            // off stops it. With Sound off as well, tapping the Gate prints no audio at all.
            Assert.Contains("[Audio] BGM_Garden (loop)", game.Run("talk", "click Store", "click Music"));
            Assert.Contains("[Audio] stop BGM_Garden", game.Run("click Music"));
            screen = game.Run("click Sound", "click CloseStore", "click Gate", "show");
            Assert.Contains("TalkText \"There", screen);
            Assert.DoesNotContain("[Audio]", screen);
        }

        [Fact]
        public void Windows_QuestionAndDialogOpenAnswerAndClose()
        {
            // No closes the question without opening the store; Yes closes it and opens the store.
            Game game = Game.At(1);
            string screen = game.Run("click Skip", "click No", "show");
            Game.Hides(screen, "QuestionText", "CloseStore");

            screen = game.Run("click Skip", "click Yes", "show");
            Assert.DoesNotContain("QuestionText", screen);
            Assert.Contains("CloseStore [button]", screen);

            // A failed purchase shows its dialog with the store closed, and CloseDialog removes
            // it.
            screen = game.Run("click CloseStore", "click BuyCoin", "click Purchase", "show");
            Assert.Contains("DialogText \"Purchase failed.\"", screen);
            Assert.DoesNotContain("CloseStore [button]", screen);
            Assert.DoesNotContain("DialogText", game.Run("click CloseDialog", "show"));
        }

        [Fact]
        public void Saving_ProgressAndSettingsSurviveARestart()
        {
            // Checking the Desk, buying tips, switching language and tapping the front door all
            // happen before the relaunch. Continuing then shows the Hallway in Chinese with the
            // flashlight, energy 10 and tips 3.
            Game game = Game.At(27, "COIN_KEY:30");
            game.Run("click Desk", "talk", "talk", "click GoToHallway", "click Store", "click Buy 2", "click CloseDialog", "click Language", "click CloseStore", "click FrontDoor");

            game.Relaunch();
            string screen = game.Run("click PleaseClick", "click NextTalk", "show");
            Game.Shows(screen, "StageInfoName \"反鎖的書房\"", "SceneName \"走廊\"", "TalkText \"大門鎖得緊緊的。\"", "<Flashlight>", "Energy \"10\"", "Tips \"3\"");
            // A second Desk check after the restart gives the already-searched answer, so that
            // progress was saved too.
            Assert.Contains("TalkText \"這裡已經沒有東西了。", game.Run("click NextTalk", "click GoToStudy", "click Desk", "wait 2", "show"));
        }

        [Fact]
        public void Walkthrough_ButtonLogs()
        {
            // The Walkthrough button only logs its handler's name.
            Assert.Contains("OnClickWalkthrough", Game.At(27).Run("click Walkthrough"));
        }
    }
}
