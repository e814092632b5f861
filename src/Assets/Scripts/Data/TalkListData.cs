/*
 * Holds one dialogue line: its stage, the roles on the left and right with their states and
 * visibility, an effect, and the events fired when the line is shown (FirstEventID) or left
 * (LastEventID). The manager answers per-stage queries by scanning the full table each time.
 * LeftIsShow and RightIsShow treat only the value 1 as visible.
 */
using EvtaRio.Library;
using System;
using System.Collections.Generic;

namespace Leaf.Data
{
    public class TalkListData
    {
        public int ID;
        public int StageID;
        public int TalkID;
        public int StyleID;//文字顏色
        public int TalkRoleID;
        public int LeftRoleID;
        public int LeftState;
        public int LeftShow;
        public int RightRoleID;
        public int RightState;
        public int RightShow;
        public int EffectID;//撥放此對話音樂
        public int FirstEventID;
        public int LastEventID;
        public bool LeftIsShow { get { return LeftShow == 1; } }
        public bool RightIsShow { get { return RightShow == 1; } }
    }

    public class TalkListDataManager : StaticBase<int, TalkListData, TalkListDataManager>
    {
        /// <summary>
        /// Performs a linear scan of every loaded talk and keeps the table's order; it returns an
        /// empty array when no talk has the given stage.
        /// </summary>
        public TalkListData[] FindTalksInTheStage(int stageID)
        {
            return Array.FindAll(ToArray(), delegate (TalkListData d) { return d.StageID == stageID; });
        }

        /// <summary>
        /// Collects the distinct non-zero role IDs from both sides, in first-seen order with the
        /// left side checked first. For example, talks (left 5, right 0) and (left 3, right 5) give
        /// [5, 3]. The list search makes this quadratic in the number of roles.
        /// </summary>
        public List<int> FindRolesIDInTheStage(int stageID)
        {
            List<int> roleIDList = new List<int>();
            TalkListData[] talkDatas = FindTalksInTheStage(stageID);
            for (int i = 0; i < talkDatas.Length; i++)
            {
                TalkListData staticTalkData = talkDatas[i];
                if (staticTalkData.LeftRoleID != 0 && roleIDList.FindIndex(delegate (int d) { return d == staticTalkData.LeftRoleID; }) == -1)
                {
                    roleIDList.Add(staticTalkData.LeftRoleID);
                }
                if (staticTalkData.RightRoleID != 0 && roleIDList.FindIndex(delegate (int d) { return d == staticTalkData.RightRoleID; }) == -1)
                {
                    roleIDList.Add(staticTalkData.RightRoleID);
                }
            }
            return roleIDList;
        }
    }
}
