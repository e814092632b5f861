/*
 * Holds one role row that maps a role ID to a name ID.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class RoleListData
    {
        public int ID;
        public int NameID;
    }

}
