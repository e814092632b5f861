/*
 * Binds StaticBase to RoleListData, with int as the first type argument.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class RoleListDataManager : EvtaRio.Library.StaticBase<int, RoleListData, RoleListDataManager>
    {

    }
}
