/*
 * Lays out the unlocked stages as a tree of buttons, each placed below the stage named by its
 * BackID. Start makes three passes over the same list: it creates an empty child list for every
 * ID, fills those lists from each BackID, and then instantiates the items in list order.
 * CreateStageItem finds a parent by its object name, so a parent must come before its children in
 * the list. While placing items it tracks the widest sibling spread and the lowest y, and Start
 * turns these into the scroll content size.
 */
namespace Leaf
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;
	using EvtaRio.Library;
	using Leaf.UI;
	using Leaf.Data;
	
	public class StageWindow : MonoBehaviour 
	{
		[SerializeField] 
		private GameObject gobjStageItem;

		[SerializeField] 
		private RectTransform transItemLayer;

		private float maxWidth;

		private float maxHeight;

		private float startY = -200;

		private float spacingV = 360;

		private float spacingH = 58;

		private float itemWidth = 202;

		private Dictionary<int, List<int>> dictItemPositions = new Dictionary<int, List<int>>();
		
		void Start()
		{
			List<StageListData> arrDatas = StageListDataManager.Instance.GetUnlockStages();
			
			foreach(StageListData item in arrDatas)
			{
				// Every ID gets an entry, even a leaf, so the lookups below always find a key; a
				// duplicate ID makes Add throw.
				dictItemPositions.Add(item.ID, new List<int>());
			}
			
			foreach(StageListData item in arrDatas)
			{
				if(item.BackID != 0)
				{
					// A BackID that is not among the unlocked stages has no entry and throws here.
					dictItemPositions[item.BackID].Add(item.ID);
				}
			}
			
			foreach(StageListData item in arrDatas)
			{
				CreateStageItem(item);
			}
			
			//-調整UI大小-//
			maxWidth *= 2;
			maxHeight *= -1;
			maxHeight += spacingV;
			
			// maxWidth held half the widest spread and is doubled to the full width; maxHeight
			// held the lowest y (e.g. -920), so negating it and adding one spacing gives 1280.
			transItemLayer.sizeDelta = new Vector2(maxWidth, maxHeight);
		}
		
		//-PRIVATE-//


		private void CreateStageItem(StageListData staticStageData)
		{
			GameObject gobjStageItem_Temp = GameObject.Instantiate(gobjStageItem);
			gobjStageItem_Temp.name = "Item_" + staticStageData.ID;
			
			RectTransform gobjStageItemUI_Rect = gobjStageItem_Temp.transform.GetComponent<RectTransform>();
			gobjStageItemUI_Rect.SetParent(transItemLayer, false);
			
			StageItemUI stageItemUi = gobjStageItem_Temp.GetComponent<StageItemUI>();
			stageItemUi.Init(staticStageData);
			// The lambda captures this item's ID, so each button starts its own stage.
			stageItemUi.GetComponent<Button>().onClick.AddListener(()=>{OnClickStage(staticStageData.ID);});

			// A stage with no children hides its bottom connector.
			if(dictItemPositions[staticStageData.ID].Count == 0)
			{
				stageItemUi.CloseBottomLine();
			}

			//-UI彈性設計-//
			if(staticStageData.BackID == 0)
			{
				// A root stage sits centred at startY and has no top connector.
				gobjStageItemUI_Rect.anchoredPosition = new Vector2(0, startY);
				stageItemUi.CloseTopLine();
			}
			else
			{
				// The parent is looked up by the "Item_" name given at creation, so it must
				// already exist under transItemLayer.
				RectTransform backRect = transItemLayer.FindChild("Item_" + staticStageData.BackID).GetComponent<RectTransform>();
				// By default a child sits one vertical spacing below its parent at the same x.
				gobjStageItemUI_Rect.anchoredPosition = new Vector2(backRect.anchoredPosition.x, backRect.anchoredPosition.y - spacingV);
				
				//-選擇數大於1//
				if(dictItemPositions[staticStageData.BackID].Count != 1)
				{
					// With several siblings the index picks the side: the first goes left, the
					// last goes right, and any middle ones keep the parent's x.
					int listPosition = dictItemPositions[staticStageData.BackID].FindIndex(d => d == staticStageData.ID);
					// For example, 3 siblings give 202*3/2 = 303, putting the first child at x =
					// -361 and the last at 361. These x values are absolute, not offsets from the
					// parent's x.
					float parentWidth = itemWidth * dictItemPositions[staticStageData.BackID].Count / 2f;
					
					if(listPosition == 0)
					{
						stageItemUi.CloseLeftLine();

						gobjStageItemUI_Rect.anchoredPosition = new Vector2(-parentWidth - spacingH, gobjStageItemUI_Rect.anchoredPosition.y);
					}
					else if(listPosition == dictItemPositions[staticStageData.BackID].Count - 1)
					{
						stageItemUi.CloseRightLine();

						gobjStageItemUI_Rect.anchoredPosition = new Vector2(parentWidth + spacingH, gobjStageItemUI_Rect.anchoredPosition.y);
					}
					
					// Only the half spread is kept, not the item's x including spacingH.
					if(maxWidth <= parentWidth)
					{
						maxWidth = parentWidth;
					}
				}
				else
				{
					// An only child sits straight below its parent with no side connectors.
					stageItemUi.CloseLeftLine();
					stageItemUi.CloseRightLine();
				}
			}	
			
			//-更新UI最大大小-//
			if(gobjStageItemUI_Rect.anchoredPosition.y <= maxHeight)
			{
				// y only decreases going down, so this keeps the lowest item's y.
				maxHeight = gobjStageItemUI_Rect.anchoredPosition.y;
			}
		}

		
		//-PUBLIC-//
		
		public void OnClickStage(int stageID)
		{
			StageService.ChoiceStage(stageID);
		}
		
		public void OnClickClose()
		{
			UIService.CloseStageWindow();
		}
	}
}
