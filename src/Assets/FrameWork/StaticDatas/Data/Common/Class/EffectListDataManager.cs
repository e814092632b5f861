/*
 * Binds StaticBase to EffectListData records, found by int effect IDs.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class EffectListDataManager : EvtaRio.Library.StaticBase<int, EffectListData, EffectListDataManager>
    {

    }
}
