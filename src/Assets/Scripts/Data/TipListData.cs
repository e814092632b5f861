/*
 * Serves a hint for the current gameplay context. Init loads the tip table and then builds three
 * indexes, by item, by scene object and by object ID, so Init must run before GetTip. GetTip picks
 * its context from the UI: first the open item window, then the scene object window, otherwise the
 * scene objects currently present. It returns a random matching tip, and falls back to the record
 * keyed 1 when no context matches.
 */
using Leaf.Event;
using Leaf.UI;
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Leaf.Data
{
    public class TipListData
    {
        public int ID;
        public int ItemID;
        public int SceneObjectID;
        public int ObjectID;
        public int TalkID;
    }

    public class TipListDataManager : StaticBase<int, TipListData, TipListDataManager>
    {
        /// <summary>
        /// Each index maps an ID to every tip carrying it. A tip with several non-zero IDs appears
        /// in several indexes, and an ID of 0 is never indexed.
        /// </summary>
        private Dictionary<int, List<TipListData>> dictItemKeyDatas;
        private Dictionary<int, List<TipListData>> dictSceneObjectIDDatas;
        private Dictionary<int, List<TipListData>> dictObjectIDDatas;
        public override void Init(string json)
        {
            base.Init(json);
            dictItemKeyDatas = new Dictionary<int, List<TipListData>>();
            dictSceneObjectIDDatas = new Dictionary<int, List<TipListData>>();
            dictObjectIDDatas = new Dictionary<int, List<TipListData>>();

            // A list is created only when a tip is added to it, so every stored list holds at
            // least one tip, which GetTipData relies on.
            TipListData[] datas = ToArray();
            foreach (var d in datas)
            {
                if (d.ItemID != 0)
                {
                    if (!dictItemKeyDatas.ContainsKey(d.ItemID))
                        dictItemKeyDatas.Add(d.ItemID, new List<TipListData>());
                    dictItemKeyDatas[d.ItemID].Add(d);
                }
                if (d.ObjectID != 0)
                {
                    if (!dictObjectIDDatas.ContainsKey(d.ObjectID))
                        dictObjectIDDatas.Add(d.ObjectID, new List<TipListData>());
                    dictObjectIDDatas[d.ObjectID].Add(d);
                }
                if (d.SceneObjectID != 0)
                {
                    if (!dictSceneObjectIDDatas.ContainsKey(d.SceneObjectID))
                        dictSceneObjectIDDatas.Add(d.SceneObjectID, new List<TipListData>());
                    dictSceneObjectIDDatas[d.SceneObjectID].Add(d);
                }
            }
        }
        /// <summary>
        /// Checks the contexts in priority order: an open item window wins over an open object
        /// window, which wins over the scene scan. A context with no tips yields null here and
        /// drops to the fallback, not to the next context.
        /// </summary>
        public TipListData GetTip()
        {
            TipListData returnData = null;
            if (ChoiceedItemWindowUIController.EnableState)
            {
                returnData = GetTipData(dictItemKeyDatas, StageState.NowChoiceedItemID);
            }
            else if (SceneObjectWindowUIController.EnableState)
            {
                returnData = GetTipData(dictObjectIDDatas, StageState.NowChoiceedObjectID);
            }
            else
            {
                // FindObjectsOfType returns only active SceneObjectUI components. If two UIs share
                // an ID, that ID is added twice and so is twice as likely to be picked.
                List<int> sceneObjectIDs = new List<int>();
                SceneObjectUI[] sceneObjectUIs = UnityEngine.Object.FindObjectsOfType<SceneObjectUI>();
                foreach (var sceneObjectUI in sceneObjectUIs)
                {
                    if (dictSceneObjectIDDatas.ContainsKey(sceneObjectUI.sceneObjectID))
                    {
                        sceneObjectIDs.Add(sceneObjectUI.sceneObjectID);
                    }
                }
                if (sceneObjectIDs.Count > 0)
                {
                    // The integer form of Random.Range excludes the upper bound, so the index
                    // stays in 0 to Count-1.
                    int sceneObjectID = sceneObjectIDs[UnityEngine.Random.Range(0, sceneObjectIDs.Count)];
                    returnData = GetTipData(dictSceneObjectIDDatas, sceneObjectID);
                }
            }

            // Fallback for an empty context: with no open window and no tipped scene objects, the
            // tip keyed 1 is returned. That key must exist in the table.
            if (returnData == null)
            {
                returnData = dictData[1];
            }
            return returnData;
        }
        /// <summary>
        /// Returns null for an unknown ID. Otherwise it returns a uniformly random tip from that
        /// ID's list; with three tips, each has a one-in-three chance.
        /// </summary>
        private TipListData GetTipData(Dictionary<int, List<TipListData>> dict, int ID)
        {
            if (!dict.ContainsKey(ID))
            {
                return null;
            }
            List<TipListData> datas = dict[ID];
            return datas[UnityEngine.Random.Range(0, datas.Count)];
        }

    }
}
