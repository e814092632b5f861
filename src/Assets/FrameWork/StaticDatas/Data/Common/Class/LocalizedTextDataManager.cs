/*
 * Binds StaticBase to LocalizedTextData, with int as the first type argument.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class LocalizedTextDataManager : EvtaRio.Library.StaticBase<int, LocalizedTextData, LocalizedTextDataManager>
    {

    }
}
