/*
 * Handles purchases of ShopType 4 items through the static events of TWM_IAPTool. The constructor
 * subscribes the handlers, Init adds NTD prices, and Pay starts a payment. Cancel and error
 * results report false. Pay-success and unknown results first credit coins based on the amount
 * paid, then report true.
 */
using System;
using EvtaRio.Library;
using Leaf.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Leaf.IAP
{
	public class TWM_IAP
	{
		public Action<bool> callback;
		
		public TWM_IAP()
		{	
			// Each new instance adds its own handlers to these static events.
			TWM_IAPTool.OnCancel += OnCancel;
			TWM_IAPTool.OnError += OnError;
			TWM_IAPTool.OnLogoutSuccess += OnLogoutSuccess;
			TWM_IAPTool.OnNotifyTransNo += OnNotifyTransNo;
			TWM_IAPTool.OnPaySuccess += OnPaySuccess;
			TWM_IAPTool.OnUnknown += OnUnknown;
		}
		
		
		public void Init(ref System.Collections.Generic.Dictionary<string, string> dictItemPrice)
		{
			IAPItemListData[] iapItemDatas = IAPItemListDataManager.Instance.GetShopTypeDatas(4);
			
			foreach(IAPItemListData item in iapItemDatas)
			{
				// The display price is "NTD " followed by the configured Price, for example "NTD
				// 150".
				string price = "NTD " + item.Price;

				dictItemPrice.Add(item.ID, price);
			}
		}

		public void Pay(string IAPID)
		{
			TWM_IAPTool.Pay(IAPID, string.Empty);
		}
		
		private void OnCancel(string result)
		{
			if(callback != null)callback.Invoke(false);
		}
		
		private void OnError(string result)
		{
			if(callback != null)callback.Invoke(false);
		}
		
		private void OnLogoutSuccess(string result) {}
		
		private void OnNotifyTransNo(string result) {}
		
		private void OnPaySuccess(string result)
		{
			UpdateUserCoin(result);
			
			if(callback != null)callback.Invoke(true);
		}

		/// <summary>
		/// An unknown result is treated like a success: coins are credited and true is reported.
		/// </summary>
		private void OnUnknown(string result)
		{
			UpdateUserCoin(result);

			if(callback != null)callback.Invoke(true);
		}
		
		private void UpdateUserCoin(string result)
		{
			TWM_IAPData iap = JsonConvert.DeserializeObject<TWM_IAPData>(result);
			
			IAPItemListData[] iapItemDatas = IAPItemListDataManager.Instance.GetShopTypeDatas(4);

			int index = 0;
			// Scans from the last item to the first and picks the highest index whose Price is at
			// most paidPrice. Example: prices 30, 150 and 300 with 200 paid gives index 1. If
			// nothing matches, index stays 0.
			for (int i = iapItemDatas.Length - 1; i >= 0; i--)
			{
				int price = iapItemDatas[i].Price;

				if(iap.paidPrice >= price)
				{
					index = i;

					break;
				}
			}

			// Coins are paidPrice times the chosen item's ExchangeRate, rounded up. Example: 150
			// paid at a rate of 2 gives 300 coins.
			int earnCoin = Math.Ceiling((double)(iap.paidPrice * iapItemDatas[index].ExchangeRate)).ToInt();

			PlayerDataDynamic.Instance.SetCoin(
				PlayerDataDynamic.Instance.coinAmount + earnCoin);
			
			// earnCoin fills the format slot of localized text 20029, and the result is shown in a
			// dialog.
			string msg = string.Format( LocalizedTextDataManager.Instance.Find(20029).Text, earnCoin );

			UIService.OpenDialogWindow(msg);
		}
	}
}
