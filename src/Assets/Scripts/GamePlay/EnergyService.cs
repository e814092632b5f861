/*
 * Gates and charges energy for two actions, checking and playing a stage, with costs read by key
 * from the config table on every call. A VIP unlock bypasses the checks. The checking path asks
 * the player to visit the store when energy is short; the stage path leaves the check to its
 * caller.
 */
using Leaf;
using Leaf.Data;
using EvtaRio.Library;


public class EnergyService
{
    /// <summary>
    /// Returns true for VIP players; otherwise compares current energy with the
    /// Checking_Need_Energy value, and equal amounts pass.
    /// </summary>
    public static bool CheckCheckingByEnergy()
    {
        if (!PlayerDataDynamic.Instance.unlockVip)
        {
            int checkingNeedEnergy = ConfigDataManager.Instance.Find("Checking_Need_Energy").GetValueToInt();
            return PlayerDataDynamic.Instance.energyAmount >= checkingNeedEnergy;
        }
        else
        {
            return true;
        }

    }
    public static bool CheckPlayStageByEnergy(int stageID)
    {
        if (!PlayerDataDynamic.Instance.unlockVip)
        {
            int stageNeedEnergy = ConfigDataManager.Instance.Find("Stage_Need_Energy").GetValueToInt();
            return PlayerDataDynamic.Instance.energyAmount >= stageNeedEnergy;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// On shortage, opens question 20021, whose confirm action opens the store, and returns false
    /// without changing energy. Otherwise it subtracts the cost even for VIP players and plays the
    /// energy effect.
    /// </summary>
    public static bool DeductionEnergyForChecking()
    {
        if (!CheckCheckingByEnergy())
        {
            UIService.OpenQuestionWindow(20021, UIService.OpenStoreWindow, null);
            return false;
        }
        int checkingNeedEnergy = ConfigDataManager.Instance.Find("Checking_Need_Energy").GetValueToInt();
        PlayerDataDynamic.Instance.SetEnergy(PlayerDataDynamic.Instance.energyAmount - checkingNeedEnergy);
        EffectService.PlayEnergyEffect();
        return true;
    }

    /// <summary>
    /// Subtracts the configured stage cost without checking the balance or VIP status; the check
    /// lives in CheckPlayStageByEnergy.
    /// </summary>
    public static void DeductionEnergyForStage()
    {
        int stageNeedEnergy = ConfigDataManager.Instance.Find("Stage_Need_Energy").GetValueToInt();
        PlayerDataDynamic.Instance.SetEnergy(PlayerDataDynamic.Instance.energyAmount - stageNeedEnergy);
    }
}
