/*
 * Checks and spends hints using the cost "Tip_Need_Amount", which is read from config on every
 * call. DeductionTip does not check the balance, so callers run CheckTipAmount first.
 */
using UnityEngine;
using EvtaRio.Library;
using Leaf.Data;

public class TipService 
{
	//-檢查提示消耗-//
	public static bool CheckTipAmount()
	{
		int needAmount = ConfigDataManager.Instance.Find("Tip_Need_Amount").GetValueToInt();

		if(PlayerDataDynamic.Instance.tipAmount >= needAmount)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	//-扣除提示數量-//
	public static void DeductionTip()
	{
		int needAmount = ConfigDataManager.Instance.Find("Tip_Need_Amount").GetValueToInt();

		PlayerDataDynamic.Instance.SetTip(PlayerDataDynamic.Instance.tipAmount - needAmount);

		EffectService.PlayTipEffect();
	}
}
