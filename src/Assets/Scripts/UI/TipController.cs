/*
 * Drives the hint button and shows one of three hint labels. Awake subscribes to the open and
 * close events of the object and item windows, and OnDestroy removes the same handlers. Each event
 * sets a flag and refreshes the labels. OnClickTip advances an active conversation, offers the
 * store when hints run short, or picks a tip, charges for it and starts its talk.
 */
namespace Leaf.UI
{
	using UnityEngine;
	using UnityEngine.UI;
	using EvtaRio.Library;
	using Leaf.Data;
	using Leaf.Event;

	public class TipController : MonoBehaviour 
	{
		[SerializeField] 
		private Text textScene;

		[SerializeField] 
		private Text textItem;

		[SerializeField] 
		private Text textObject;
		
		private bool isOpenItem;
		
		private bool isOpenObject;

		void Awake()
		{
			// Subscribing in Awake catches events raised before Start. Removing the listeners in
			// OnDestroy stops EventCenter from calling this destroyed object.
			EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.OpenObjectWindow, OnOpenObjectWindow);
			EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.CloseObjectWindow, OnCloseObjectWindow);
			EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.OpenItemWindow, OnOpenItemWindow);
			EventCenter<LeafEvent.EventType, object>.AddListener(LeafEvent.EventType.CloseItemWindow, OnCloseItemWindow);
		}

		// Use this for initialization
		void Start () 
		{
			UpdateUI();
		}

		void OnDestroy()
		{
			EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.OpenObjectWindow, OnOpenObjectWindow);
			EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.CloseObjectWindow, OnCloseObjectWindow);
			EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.OpenItemWindow, OnOpenItemWindow);
			EventCenter<LeafEvent.EventType, object>.RemoveListener(LeafEvent.EventType.CloseItemWindow, OnCloseItemWindow);
		}

		public void OnClickTip()
		{
			//對話事件進行中//
			if(TalkUIController.EnableState)
			{
				// While a conversation is showing, the button advances the talk instead of
				// spending a hint. This needs a GamePlayPage in the scene.
				FindObjectOfType<GamePlayPage>().OnClickNextTalk(); 
				
				return;
			}
			
			//檢查提示所需數量//
			if(!TipService.CheckTipAmount())
			{
				UIService.OpenQuestionWindow( 
					20023, 
					UIService.OpenStoreWindow,
					null);

				return;
			}
			
			//顯示提示對話-//
			TipListData tipListData = TipListDataManager.Instance.GetTip();
			
			//扣除消耗提示數//
			if(tipListData.ID != 1)
			{
				TipService.DeductionTip();
			}

			// TipTalk is raised before TalkEvent, which carries the tip's TalkID.
			EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.TipTalk, null);
			EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.TalkEvent, tipListData.TalkID);
			
		}
		
		//-PRIVATE-//

		private void OnOpenObjectWindow(object eventData)
		{
			isOpenObject = true;
			UpdateUI();
		}

		private void OnCloseObjectWindow(object eventData)
		{	
			isOpenObject = false;
			UpdateUI();
		}

		private void OnOpenItemWindow(object eventData)
		{
			isOpenItem = true;
			UpdateUI();
		}

		private void OnCloseItemWindow(object eventData)
		{
			isOpenItem = false;
			UpdateUI();
		}

		private void UpdateUI()
		{
			// The item window outranks the object window. Example: with both open, only the item
			// text shows. Closing the item window while the object window stays open switches to
			// the object text.
			if(isOpenItem)
			{
				textScene.gameObject.SetActive(false);
				textItem.gameObject.SetActive(true);
				textObject.gameObject.SetActive(false);
			}
			else if(isOpenObject)
			{
				textScene.gameObject.SetActive(false);
				textItem.gameObject.SetActive(false);
				textObject.gameObject.SetActive(true);
			}
			else
			{
				textScene.gameObject.SetActive(true);
				textItem.gameObject.SetActive(false);
				textObject.gameObject.SetActive(false);
			}
		}
	}
}
