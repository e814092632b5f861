/*
 * Binds StaticBase to SceneListData records, found by int scene IDs.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class SceneListDataManager : EvtaRio.Library.StaticBase<int, SceneListData, SceneListDataManager>
    {

    }
}
