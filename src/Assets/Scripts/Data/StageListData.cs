/*
 * Holds one stage row; GamePlayPage starts in StartSceneID and, when no talk is in progress, at
 * StartTalkID.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class StageListData
    {
        public int ID;
        public int BackID; //大圖
        public int NameID; //故事名
        public int StartSceneID;//開始的場景
        public int StartTalkID;//開始對話
        public string ContinueIDs; //接續對話ID
    }
}
