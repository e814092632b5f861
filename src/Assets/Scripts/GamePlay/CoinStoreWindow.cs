/*
 * Builds the coin store list when it starts. The list holds one IAPStoreItemUI per pack that
 * passes the filter on the current IAPLoader status, and the grid height is then resized to fit. A
 * buy click shows a loading overlay and calls IAPLoader. On completion the callback hides the
 * overlay and then shows a failure dialog, does nothing, or credits coins and shows a
 * confirmation.
 */
using Leaf.Data;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;

namespace Leaf
{
    public class CoinStoreWindow : MonoBehaviour
    {
        [SerializeField]
        private GameObject gobjLoading;

        [SerializeField]
        private Leaf.UI.IAPStoreItemUI iapStoreItemUI;

        [SerializeField]
        private UnityEngine.RectTransform transItemLayer;
        [SerializeField]
        private UnityEngine.UI.GridLayoutGroup gridLayoutGroupItemLayer;

        /// <summary>
        /// Filters each pack in order. A pack whose ShopType equals the status is always shown;
        /// status 3 also shows types 1 and 2, and status 0 shows every pack. For example, with
        /// status 3, packs of type 1, 2 and 3 are all listed, and type 4 is not.
        /// </summary>
        void Start()
        {
            IAPItemListData[] staticIAPItemDatas = IAPItemListDataManager.Instance.ToArray();
            foreach (var staticIAPItemData in staticIAPItemDatas)
            {
                if (Leaf.IAP.IAPLoader.Status == staticIAPItemData.ShopType)
                {
                    CreateItem(staticIAPItemData);
                }
                else if (Leaf.IAP.IAPLoader.Status == 3)//亞洲版可見一般ＩＡＰ
                {
                    if (staticIAPItemData.ShopType == 1 || staticIAPItemData.ShopType == 2)
                    {
                        CreateItem(staticIAPItemData);
                    }
                }else if (Leaf.IAP.IAPLoader.Status == 0)
                {
                    CreateItem(staticIAPItemData);
                }
            }
            ResetScrollHeight();
        }

        public void OnClickClose()
        {
           UIService.CloseCoinStoreWindow();
        }

        /// <summary>
        /// Instantiates the serialized template. SetParent with false keeps the clone's local
        /// layout values, which the grid then arranges.
        /// </summary>
        private void CreateItem(IAPItemListData staticIAPItemData)
        {
            Leaf.UI.IAPStoreItemUI iapStoreItemUI = GameObject.Instantiate(this.iapStoreItemUI);
            iapStoreItemUI.Init(staticIAPItemData);
            iapStoreItemUI.onClickBuy = OnClickBuy;
            iapStoreItemUI.transform.SetParent(transItemLayer, false);
        }

        /// <summary>
        /// Height is the top padding plus one cell and spacing per child. For example, top 10, cell
        /// 100, spacing 20 and 3 children give 10 + 120 × 3 = 370. It counts every child of the
        /// layer, so it must run after all items are created.
        /// </summary>
        private void ResetScrollHeight()
        {
            float height = gridLayoutGroupItemLayer.padding.top + (gridLayoutGroupItemLayer.cellSize.y + gridLayoutGroupItemLayer.spacing.y) * (transItemLayer.childCount);
            transItemLayer.sizeDelta = new Vector2(transItemLayer.sizeDelta.x, height);
        }


        /// <summary>
        /// The overlay stays up until the purchase callback runs, whatever the result.
        /// </summary>
        private void OnClickBuy(IAPItemListData staticIAPItemData)
        {
            gobjLoading.SetActive(true);
            Leaf.IAP.IAPLoader.Instance.DoIapPurchase(staticIAPItemData.ID, (complete) =>
            {
                gobjLoading.SetActive(false);

                if (!complete)
                {
                    // Failed purchase: shows localized text 20038 and grants nothing.
                    UIService.OpenDialogWindow(LocalizedTextDataManager.Instance.Find(20038).Text);
                    return;
                }

                // With status 4 a completed purchase neither adds coins nor shows a dialog here.
                if (Leaf.IAP.IAPLoader.Status == 4)//亞洲版化妝包不需顯示
                {
                    return;
                }

                // Adds the pack's Amount to the current balance through SetCoin, then formats
                // localized text 20029 with that Amount.
                PlayerDataDynamic.Instance.SetCoin(PlayerDataDynamic.Instance.coinAmount + staticIAPItemData.Amount);
                string content = string.Format(LocalizedTextDataManager.Instance.Find(20029).Text, staticIAPItemData.Amount);
                UIService.OpenDialogWindow(content);
            });
        }

    }
}
