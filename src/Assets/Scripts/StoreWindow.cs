/*
 * Store screen that combines the settings toggles, the coin display and the item list. Awake wires
 * each toggle to its setting and subscribes to coin, skip and VIP events; Start loads the saved
 * settings into the toggles, builds one entry per store item and sizes the scroll area. Purchases
 * pass through CheckCoinAmount, which also takes the coins. When a skip or VIP event arrives with
 * true, the cached entry is removed and the height is recomputed. OnDestroy removes the same three
 * listeners.
 */
namespace Leaf
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using EvtaRio.Library;
	using Leaf.UI;
	using Leaf.Data;
	using Leaf.Event;
	using Leaf.Sound;
	
	public class StoreWindow : MonoBehaviour 
	{
		[SerializeField] 
		private ToggleTextUI toggleMusic;

		[SerializeField] 
		private ToggleTextUI toggleSound;

		[SerializeField] 
		private ToggleTextUI toggleVibrator;

		[SerializeField] 
		private ToggleTextUI toggleLanguage;

		[SerializeField] 
		private Text textCoin;

		[SerializeField] 
		private Text textDebug;

		[SerializeField] 
		private StoreItemUI storeItemUI;

		[SerializeField] 
		private StoreItemUI_VIP iapStoreItemUI_VIP;

		[SerializeField] 
		private RectTransform transItemLayer;

		[SerializeField] 
		private GridLayoutGroup gridLayoutGroupItemLayer;

		[SerializeField] 
		private Sprite[] sprites = new Sprite[4];
	
		//特別控制-//
		private GameObject gobjVIP;
		
		//特別控制-//
		private GameObject gobjSkip;
		
		/// <summary>
		/// The listeners are added here and removed in OnDestroy, so the static event center keeps
		/// no handlers of a destroyed window.
		/// </summary>
		void Awake()
		{
			//-按鈕事件-//
			toggleMusic.onChangedState = (int status) => 
			{
				// The toggle reports an int state, which is converted to a bool for the setting.
				SettingDataDynamic.Instance.SetMusic(status.ToBoolean());
			};

			toggleSound.onChangedState = (int status) => 
			{
				SettingDataDynamic.Instance.SetSound(status.ToBoolean());
			};

			toggleVibrator.onChangedState = (int status) => 
			{
				SettingDataDynamic.Instance.SetVibrator(status.ToBoolean());
			};

			toggleLanguage.onChangedState = (int status) => 
			{
				// Language is stored as the raw toggle index, not as a bool.
				SettingDataDynamic.Instance.SetLanguage(status);
			};

			//-事件聆聽-//
			EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.ChangedCoin, OnChangedCoin);
			EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.ChangedSkip, OnChangedSkip);
			EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.ChangedVip, OnChangedVip);
		}
		
		// Use this for initialization
		void Start () 
		{
			//-銅板數-//
			UpdateCoinUI();
			
			//-設定初始化-//
			toggleMusic.SetState(SettingDataDynamic.Instance.musicState.ToInt(), false);
			toggleSound.SetState(SettingDataDynamic.Instance.soundState.ToInt(), false);
			toggleVibrator.SetState(SettingDataDynamic.Instance.vibratorState.ToInt(), false);
			toggleLanguage.SetState(SettingDataDynamic.Instance.languageState.ToInt(), false);
			
			//-商品建立-//
			foreach(StoreItemListData item in StoreItemListDataManager.Instance.ToArray())
			{
				// Type 4 is the VIP offer and uses its own prefab; every other type uses the
				// general item prefab.
				if(item.Type != 4)
				{
					CreateItem(item);
				}
				else
				{
					CreateItemVIP(item);
				}
			}
			
			//-設定滾動方塊的高度-//
			ResetScrollHeight();
		}

		void OnDestroy()
		{
			EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.ChangedCoin, OnChangedCoin);
			EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.ChangedSkip, OnChangedSkip);
			EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.ChangedVip, OnChangedVip);
		}
		
		//-PUBLIC-//
		
		public void OnClickClose()
		{
			UIService.CloseStoreWindow();
		}
		
		//-PRIVATE-//
		
		private void CreateItem(StoreItemListData staticStoreItem)
		{
			// The skip item is not listed once skip is already unlocked.
			if(staticStoreItem.Type == 3 && PlayerDataDynamic.Instance.unlockSkip)
			{
				return;
			}
			
			StoreItemUI storeItemUI_Temp = Instantiate(storeItemUI);
			// Type is used as the index into sprites, so it must fall within the serialized array.
			storeItemUI_Temp.Init(staticStoreItem, sprites[staticStoreItem.Type] );
			storeItemUI_Temp.onClickBuy = OnClickBuy;
			storeItemUI_Temp.transform.SetParent(transItemLayer, false);
			
			//-將跳過遊戲道具暫存-//
			if(staticStoreItem.Type == 3)
			{
				// Kept so OnChangedSkip can remove this entry after skip is bought.
				gobjSkip = storeItemUI_Temp.gameObject;
			}
		}
		
		private void CreateItemVIP(StoreItemListData staticStoreItem)
		{
			// VIP is not offered once it is already unlocked.
			if(PlayerDataDynamic.Instance.unlockVip)
			{
				return;
			}
			
			StoreItemUI_VIP iapStoreItemUI_VIP_Temp = Instantiate(iapStoreItemUI_VIP);
			iapStoreItemUI_VIP_Temp.Init(staticStoreItem);
			iapStoreItemUI_VIP_Temp.onClickBuy = OnClickBuy_VIP;
			iapStoreItemUI_VIP_Temp.transform.SetParent(transItemLayer, false);
			
			//-將VIP物件暫存-//
			gobjVIP = iapStoreItemUI_VIP_Temp.gameObject;
		}
		
		private void ResetScrollHeight()
		{
			// Each child counts as one row. For example, padding 20, cell 150, spacing 10 and 5
			// children give 20 + 160*5 = 820.
			float containerSize = gridLayoutGroupItemLayer.padding.top + 
				(gridLayoutGroupItemLayer.cellSize.y + gridLayoutGroupItemLayer.spacing.y) * transItemLayer.childCount;
			
			transItemLayer.sizeDelta = new Vector2(transItemLayer.sizeDelta.x, containerSize);
		}
		
		private void OnChangedCoin(object eventData)
		{
			UpdateCoinUI();
		}
		
		private void OnChangedSkip(object eventData)
		{
			if(eventData.ToBoolean())
			{
				// Destroy takes effect only at the end of the frame, so the entry is detached
				// first; otherwise ResetScrollHeight would still count it as a child.
				gobjSkip.transform.SetParent(null);
				Destroy(gobjSkip);
					
				ResetScrollHeight();
			}
		}
		
		private void OnChangedVip(object eventData)
		{
			if(eventData.ToBoolean())
			{
				gobjVIP.transform.SetParent(null);
				Destroy(gobjVIP);
					
				ResetScrollHeight();
			}
		}

		private void OnClickBuy(StoreItemListData staticStoreItem)
		{
			//-銅板不足-//
			if(!CheckCoinAmount(staticStoreItem.Price))
			{
				return;
			}
			
			// Types 0, 1 and 2 add Amount to keys, tips and energy; type 3 sets the skip flag. Any
			// other type only costs coins.
			if(staticStoreItem.Type == 0)
			{
				PlayerDataDynamic.Instance.SetKey(PlayerDataDynamic.Instance.keyAmount + staticStoreItem.Amount);
			}
			else if(staticStoreItem.Type == 1)
			{
				PlayerDataDynamic.Instance.SetTip(PlayerDataDynamic.Instance.tipAmount + staticStoreItem.Amount);
			}
			else if(staticStoreItem.Type == 2)
			{
				PlayerDataDynamic.Instance.SetEnergy(PlayerDataDynamic.Instance.energyAmount + staticStoreItem.Amount);
			}
			else if(staticStoreItem.Type == 3)
			{
				PlayerDataDynamic.Instance.SetSkip(true);
			}
			
			// The same localized text 20028 is shown after every successful purchase.
			UIService.OpenDialogWindow( LocalizedTextDataManager.Instance.Find(20028).Text.ToString() );
		}
		
		private void OnClickBuy_VIP(StoreItemListData staticStoreItem)
		{
			//-銅板不足-//
			if(!CheckCoinAmount(staticStoreItem.Price))
			{
				return;
			}
			
			// VIP is granted once the coins have already been taken by the check above.
			PlayerDataDynamic.Instance.SetVip(true);
			
			UIService.OpenDialogWindow( LocalizedTextDataManager.Instance.Find(20028).Text.ToString() );
		}

		private void UpdateCoinUI()
		{
			// Called from Start and again on every ChangedCoin event.
			textCoin.text = PlayerDataDynamic.Instance.coinAmount.ToString();
			textDebug.text = PlayerDataDynamic.Instance.GetTest().ToString();
		}

		private bool CheckCoinAmount(int price)
		{
			// A price equal to the balance is allowed: 100 coins and a price of 100 leave 0.
			bool enough = price <= PlayerDataDynamic.Instance.coinAmount;
			
			if(!enough)
			{
				// Not enough coins: ask with text 20025 and offer the coin store; nothing is
				// charged.
				UIService.OpenQuestionWindow( 
					20025, 
					UIService.OpenCoinStoreWindow,
					null);
			}else{

				// Coins are taken inside the check, so a true result means the item is already
				// paid for and callers must not deduct again. The test counter grows by the price
				// and is shown in textDebug.
				PlayerDataDynamic.Instance.SetTest(PlayerDataDynamic.Instance.GetTest() + price);

				PlayerDataDynamic.Instance.SetCoin(PlayerDataDynamic.Instance.coinAmount - price);
			}
			
			return enough;
		}
	}
}
