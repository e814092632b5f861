/*
 * A store entry that shows only a price. A buy click passes its row to onClickBuy.
 */
using UnityEngine;
using Leaf.Data;
using System;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class StoreItemUI_VIP : MonoBehaviour
    {
        public Action<StoreItemListData> onClickBuy;

        [SerializeField]
        private Text textPrice;

        private StoreItemListData staticStoreItemData;

        public void Init(StoreItemListData staticStoreItemData)
        {
            this.staticStoreItemData = staticStoreItemData;
            textPrice.text = staticStoreItemData.Price.ToString();
        }

        public void OnClickBuy()
        {
            // The row is set only in Init, so a click before Init passes null.
            if (onClickBuy != null)
            {
                onClickBuy(staticStoreItemData);
            }
        }
    }
}
