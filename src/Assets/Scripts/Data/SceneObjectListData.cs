/*
 * Holds one scene object row; GamePlayPage jumps to TalkID when the object is shown, and a TalkID
 * of 0 means no talk.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class SceneObjectListData
    {
        public int ID;
        public int TalkID;
        public int GetID;
        public int TipID;
        public int NothingID;
        public int UnlockObjectID;
        public int ShowObject;
    }

}
