/*
 * Holds a store item row with type, amount and price. The manager adds nothing and inherits all
 * loading and lookup, keyed by int ID, from StaticBase.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Leaf.Data
{
    public class StoreItemListData
    {
        public int ID;
        public int Type;
        public int Amount;
        public int Price;
    }

    public class StoreItemListDataManager : StaticBase<int, StoreItemListData, StoreItemListDataManager>
    {
    }
}
