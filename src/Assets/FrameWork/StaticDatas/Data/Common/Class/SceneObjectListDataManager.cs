/*
 * Decides whether a scene object is unlocked by mapping each list entry's UnlockObjectID to the
 * IDs of the entries that name it, then checking the saved pass flags of those IDs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Leaf.Data
{
    public class SceneObjectListDataManager : EvtaRio.Library.StaticBase<int, SceneObjectListData, SceneObjectListDataManager>
    {
        private int nowStage;
        private Dictionary<int, List<int>> dictUnlockData;

        public bool GetIDIsUnlock(int sceneObjectID)
        {
            // The map is built once, on the first call. Example: entries 5 and 7 with
            // UnlockObjectID 2 give the mapping 2 -> [5, 7].
            if (dictUnlockData == null)
            {
                dictUnlockData = new Dictionary<int, List<int>>();
                foreach (var soListData in ToArray())
                {
                    if (!dictUnlockData.ContainsKey(soListData.UnlockObjectID))
                    {
                        dictUnlockData.Add(soListData.UnlockObjectID, new List<int>());
                    }
                    dictUnlockData[soListData.UnlockObjectID].Add(soListData.ID);
                }
            }
            bool isUnlock = false;
            // With that map, ID 2 is unlocked if 5 or 7 has passed, and an ID that no entry names
            // is unlocked outright.
            if (dictUnlockData.ContainsKey(sceneObjectID))
            {
                foreach (var unlockID in dictUnlockData[sceneObjectID])
                {
                    if (StageDataDynamic.Instance.GetSceneObjectPass(unlockID))
                    {
                        isUnlock = true;
                    }
                }
            }
            else
            {
                isUnlock = true;
            }
            return isUnlock;
        }
    }
}
