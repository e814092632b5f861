/*
 * Binds StaticBase to EventListData records, found by int event IDs.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class EventListDataManager : EvtaRio.Library.StaticBase<int, EventListData, EventListDataManager>
    {

    }
}
