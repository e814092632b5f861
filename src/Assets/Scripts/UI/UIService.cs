/*
 * Opens and closes popup windows. Opening loads the window's prefab from Resources, parents it
 * under the scene's PageBase and returns its controller component, so the caller can Init it.
 * Closing finds the window by its component type and destroys its GameObject. With two windows of
 * one type open, whichever FindObjectOfType returns is closed.
 */
namespace Leaf
{
	using System;
	using UnityEngine;
	using Leaf.UI;

	public static class UIService
	{
		private const string STAGE_WINDOW_PATH = "Prefabs/UI/StageWindow";
		private const string STORE_WINDOW_PATH = "Prefabs/UI/StoreWindow";
		private const string COIN_STORE_WINDOW_PATH = "Prefabs/UI/CoinStoreWindow";
		private const string DIALOG_WINDOW_PATH = "Prefabs/UI/DialogWindow";
		private const string QUESTION_WINDOW_PATH = "Prefabs/UI/QuestionWindow";

		public static void OpenStageWindow()
		{
			OpenWindow<StageWindow>(STAGE_WINDOW_PATH);
		}

		public static void CloseStageWindow()
		{
			CloseWindow<StageWindow>();
		}

		public static void OpenStoreWindow()
		{
			OpenWindow<StoreWindow>(STORE_WINDOW_PATH);
		}

		public static void CloseStoreWindow()
		{
			CloseWindow<StoreWindow>();
		}

		public static void OpenCoinStoreWindow()
		{
			OpenWindow<CoinStoreWindow>(COIN_STORE_WINDOW_PATH);
		}

		public static void CloseCoinStoreWindow()
		{
			CloseWindow<CoinStoreWindow>();
		}

		public static void OpenDialogWindow(string content)
		{
			OpenWindow<DialogWindow>(DIALOG_WINDOW_PATH).Init(content);
		}

		public static void CloseDialogWindow()
		{
			CloseWindow<DialogWindow>();
		}

		public static void OpenQuestionWindow(int textID, Action onYes, Action onNo)
		{
			OpenWindow<QuestionWindow>(QUESTION_WINDOW_PATH).Init(textID, onYes, onNo);
		}

		public static void CloseQuestionWindow()
		{
			CloseWindow<QuestionWindow>();
		}

		public static void ClosePleaseClick()
		{
			// With no PleaseClickUIController in the scene, FindObjectOfType returns null and this
			// throws.
			GameObject.Destroy(GameObject.FindObjectOfType<PleaseClickUIController>().gameObject);
		}

		//-PRIVATE-//

		private static T OpenWindow<T>(string path) where T : Component
		{
			GameObject gobjWindow = GameObject.Instantiate(Resources.Load(path)) as GameObject;
			// Passing false keeps the prefab's local layout under the page. With no PageBase in
			// the scene, this throws.
			gobjWindow.transform.SetParent(GameObject.FindObjectOfType<PageBase>().transform, false);
			return gobjWindow.GetComponent<T>();
		}

		private static void CloseWindow<T>() where T : Component
		{
			// Destroy is deferred, so a second close in the same frame can find the same window
			// again. Closing when none is open throws.
			GameObject.Destroy(GameObject.FindObjectOfType<T>().gameObject);
		}
	}
}
