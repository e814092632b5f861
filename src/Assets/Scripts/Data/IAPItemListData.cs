/*
 * Holds one coin pack row; CoinStoreWindow filters packs by ShopType and credits Amount coins
 * after a completed purchase.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Leaf.Data
{
    public class IAPItemListData
    {
        public string ID;
        public int Amount;//數量
        public float ExchangeRate;//匯率
        public int Price;//價格
        public int ShopType;
    }
}
