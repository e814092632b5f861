/*
 * Defines every event key used with the event center, grouped by hundreds: 1 to 4 for settings,
 * 101 to 105 for game windows and state, 201 to 208 for story flow, 301 to 305 for choices and
 * items, and 401 to 407 for player values. Payloads are plain objects; for example,
 * ChangedGameState carries a GameState.State, GoToScene carries a scene index, and TimeOut carries
 * null.
 */
namespace Leaf.Event
{
    public class LeafEvent
    {
        public enum EventType
        {
            //None       
            None = 0,

            //Node Event
            ChangedSound = 1,
            ChangedMusic = 2,
            ChangedVibrator = 3,
            ChangedLanguage = 4,

            //Game Event
            ChangedGameState = 101,
            OpenObjectWindow = 102,
            CloseObjectWindow = 103,
            OpenItemWindow = 104,
            CloseItemWindow = 105,

            //Story
            SceneObjectShowEvent = 201,
            /// <summary>
            /// GamePlayPage converts this payload to an int talk ID and ignores 0.
            /// </summary>
            TalkEvent = 202,
            GetItem = 203,
            SceneObjectPass = 204,
            ChangeSceneObject = 205,
            GoToScene = 206,
            TimeOut = 207,
            UpdateTalk = 208,

            //Choice
            ChoiceedItem = 301,
            UseItem = 302,
            WaitUseItem = 303,
            CancelUseItem = 304,
            TipTalk = 305, //tip事件

            //Player
            ChangedCoin = 401,
            ChangedKey = 402,
            ChangedTip = 403,
            ChangedEnergy = 404,
            ChangedLeaf = 405,
            ChangedSkip = 406, //Story
            ChangedVip = 407,


        }
    }
}
