/*
 * Answers whether an item ID belongs to a record with a nonzero MixID, returning that record or
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Leaf.Data
{
    public class ItemListDataManager : EvtaRio.Library.StaticBase<int, ItemListData, ItemListDataManager>
    {
        private Dictionary<int, ItemListData> dictAllCanMixItems;

        public ItemListData CheckMix(int itemID)
        {
            // Built on the first call from all records and kept for later calls, so records loaded
            // afterwards are not seen.
            if (dictAllCanMixItems == null)
            {
                dictAllCanMixItems = new Dictionary<int, ItemListData>();
                foreach (var itemListData in ToArray())
                {
                    if (itemListData.MixID != 0)
                    {
                        dictAllCanMixItems.Add(itemListData.ID, itemListData);
                    }
                }
            }
            if (dictAllCanMixItems.ContainsKey(itemID))
            {
                return dictAllCanMixItems[itemID];
            }
            return null;
        }
    }
}
