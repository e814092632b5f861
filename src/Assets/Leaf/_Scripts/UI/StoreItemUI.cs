/*
 * One store entry that shows an icon, an amount and a price. A buy click hands the entry's row to
 * whatever callback the owner placed in onClickBuy.
 */
using UnityEngine;
using Leaf.Data;
using System;
using UnityEngine.UI;

namespace Leaf.UI
{
    public class StoreItemUI : MonoBehaviour
    {
        public Action<StoreItemListData> onClickBuy;

        [SerializeField]
        private Image imgIcon;
        [SerializeField]
        private Text textAmount;
        [SerializeField]
        private Text textPrice;

        private StoreItemListData staticStoreItemData;

        public void Init(StoreItemListData staticStoreItemData, Sprite sprite)
        {
            this.staticStoreItemData = staticStoreItemData;
            imgIcon.sprite = sprite;
            // An amount of 5 shows as "X5".
            textAmount.text = string.Format("X{0}", staticStoreItemData.Amount);
            textPrice.text = staticStoreItemData.Price.ToString();
        }

        public void OnClickBuy()
        {
            // With no callback set, the click does nothing. Before Init, the callback receives
            // null.
            if (onClickBuy != null)
            {
                onClickBuy(staticStoreItemData);
            }
        }
    }
}
