/*
 * Adds two lookups: the current stage, keyed by StageState.NowStageID, and the stages that
 * StageDataDynamic reports as unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Leaf.Data
{
    public class StageListDataManager : EvtaRio.Library.StaticBase<int, StageListData, StageListDataManager>
    {
        public StageListData NowStageData
        {
            get
            {
                return dictData[StageState.NowStageID];
            }
        }

        public List<StageListData> GetUnlockStages()
        {
            List<StageListData> list = new List<StageListData>();
            // Keeps the ToArray order and asks StageDataDynamic once for each stage.
            foreach (var s in ToArray())
            {
                if (StageDataDynamic.Instance.GetStageUnlock(s.ID))
                {
                    list.Add(s);
                }
            }
            return list;
        }
    }
}
