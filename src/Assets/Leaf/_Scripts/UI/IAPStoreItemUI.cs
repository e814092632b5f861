/*
 * Shows one item that can be bought: its amount with an "X" prefix and its price text from the
 * IAPLoader price dictionary. When clicked, it passes the stored item data to onClickBuy.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Data;
using System;
using UnityEngine.UI;
using Leaf.IAP;

namespace Leaf.UI
{
    public class IAPStoreItemUI : MonoBehaviour
    {
        /// <summary>
        /// 点击购买
        /// </summary>
        public Action<IAPItemListData> onClickBuy;

        [SerializeField]
        private Text textAmount;
        [SerializeField]
        private Text textPrice;

        private IAPItemListData staticIAPItemData;

        public virtual void Init(IAPItemListData staticIAPItemData)
        {
            this.staticIAPItemData = staticIAPItemData;
            textAmount.text = string.Format("X{0}", staticIAPItemData.Amount);

            // The dictionary indexer throws KeyNotFoundException if no price has been loaded for
            // this item ID.
            textPrice.text = IAPLoader.Instance.dictItemPrice[staticIAPItemData.ID];
        }

        public void OnClickBuy()
        {
            if (onClickBuy != null)
            {
                onClickBuy(staticIAPItemData);
            }
        }
    } 
}
