/*
 * Fixes the event center's key and payload types. Callers reach the same closed generic type by
 * naming EventCenter directly.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Leaf.Event
{
    public class LeafEventCenter : EventCenter<LeafEvent.EventType, object>
    {

    }
}
