/*
 * Selects IAP item records for a shop type, mixing in the shared rows with ShopType 0 or 3.
 */
using System;
using UnityEngine;

namespace Leaf.Data
{
    public class IAPItemListDataManager : EvtaRio.Library.StaticBase<string, IAPItemListData, IAPItemListDataManager>
    {
        public IAPItemListData[] GetShopTypeDatas(int shopType)
        {
            if (shopType == 0)
            {
                return ToArray();
            }
            if (shopType == 3)
            {
                // Returns every row whose ShopType is below 4.
                return Array.FindAll(ToArray(), d => d.ShopType < 4);
            }
            if (shopType == 1 || shopType == 2)
            {
                // For example, shopType 2 returns the rows with ShopType 2 and ShopType 3.
                return Array.FindAll(ToArray(), d => d.ShopType == shopType || d.ShopType == 3);
            }
            // Any other value, such as 5, returns its own rows plus the ShopType 0 rows.
            return Array.FindAll(ToArray(), d => d.ShopType == shopType || d.ShopType == 0);
        }
    }
}
