/*
 * Holds the player's coin, key, tip, energy and leaf counts and the skip and vip unlocks, each
 * saved under its own DynamicBase key and mirrored in a public field. Each numeric setter clamps
 * to a maximum read from ConfigDataManager, updates the field, saves the value and then notifies a
 * matching event with it; the bool setters do the same without clamping. The getters read the
 * stored value, and the constructor copies them into the fields, so ConfigDataManager must be
 * loaded before Init because the energy default comes from it.
 */
using EvtaRio.Library;
using Leaf.Event;

namespace Leaf.Data
{
    public class PlayerDataDynamic : DynamicBase
    {
        const string COIN_KEY = "COIN_KEY";
        const string KEY_KEY = "KEY_KEY";
        const string TIP_KEY = "TIP_KEY";
        const string ENERGY_KEY = "ENERGY_KEY";
        const string LEAF_KEY = "LEAF_KEY";
        const string SKIP_KEY = "SKIP_KEY";
        const string VIP_KEY = "VIP_KEY";
        const string TEST_KEY = "TEST_KEY";
        public static PlayerDataDynamic Instance;
        public int coinAmount;
        public int keyAmount;
        public int tipAmount;
        public int energyAmount;
        public int leafAmount;
        public bool unlockSkip;
        public bool unlockVip;

        public PlayerDataDynamic()
        {
            InitPlayer();
        }

        public static void Init()
        {
            Instance = new PlayerDataDynamic();
        }

        public void SetCoin(int coin)
        {
            // Clamped between 0 and the Coin_Amount_Max config value: with a maximum of 9999,
            // 12000 saves 9999 and -5 saves 0.
            coin = UnityEngine.Mathf.Clamp(coin, 0, Leaf.Data.ConfigDataManager.Instance.Find("Coin_Amount_Max").GetValueToInt());
            coinAmount = coin;
            SetInt(COIN_KEY, coinAmount);
            // Listeners receive the clamped amount, not the requested one.
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedCoin, coinAmount);
        }

        public void SetKey(int key)
        {
            key = UnityEngine.Mathf.Clamp(key, 0, Leaf.Data.ConfigDataManager.Instance.Find("Key_Amount_Max").GetValueToInt());
            keyAmount = key;
            SetInt(KEY_KEY, keyAmount);
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedKey, keyAmount);
        }

        public void SetTip(int tip)
        {
            tip = UnityEngine.Mathf.Clamp(tip, 0, Leaf.Data.ConfigDataManager.Instance.Find("Tip_Amount_Max").GetValueToInt());
            tipAmount = tip;
            SetInt(TIP_KEY, tipAmount);
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedTip, tipAmount);
        }

        public void SetEnergy(int energy)
        {
            // Energy is capped by Energy_Amount_Max, separately from its Start_Energy default.
            energy = UnityEngine.Mathf.Clamp(energy, 0, Leaf.Data.ConfigDataManager.Instance.Find("Energy_Amount_Max").GetValueToInt());
            energyAmount = energy;
            SetInt(ENERGY_KEY, energyAmount);
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedEnergy, energyAmount);
        }

        public void SetLeaf(int leaf)
        {
            leaf = UnityEngine.Mathf.Clamp(leaf, 0, Leaf.Data.ConfigDataManager.Instance.Find("Leaf_Amount_Max").GetValueToInt());
            leafAmount = leaf;
            SetInt(LEAF_KEY, leafAmount);
            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedLeaf, leafAmount);
        }

        public void SetSkip(bool skip)
        {
            unlockSkip = skip;
            SetBool(SKIP_KEY, unlockSkip);

            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedSkip, unlockSkip);
        }

        public void SetVip(bool vip)
        {
            unlockVip = vip;
            SetBool(VIP_KEY, unlockVip);

            EventCenter<LeafEvent.EventType, object>.Notify(LeafEvent.EventType.ChangedVip, unlockVip);
        }

        public int GetCoin()
        {
            // Reads storage, not coinAmount; the two agree after SetCoin.
            return GetInt(COIN_KEY, 0);
        }

        public int GetKey()
        {
            return GetInt(KEY_KEY, 0);
        }

        public int GetTip()
        {
            return GetInt(TIP_KEY, 0);
        }

        public int GetEnergy()
        {
            // Until energy has been saved, the Start_Energy config value is returned.
            return GetInt(ENERGY_KEY, Leaf.Data.ConfigDataManager.Instance.Find("Start_Energy").GetValueToInt());
        }

        public int GetLeaf()
        {
            return GetInt(LEAF_KEY, 0);
        }

        public bool GetSkip()
        {
            return GetBool(SKIP_KEY, false);
        }

        public bool GetVip()
        {
            return GetBool(VIP_KEY, false);
        }

        //test
        public int GetTest()
        {
            // TEST_KEY is read and written directly, with no clamp, field or event.
            return GetInt(TEST_KEY, 0);
        }

        public void SetTest(int coin)
        {
            SetInt(TEST_KEY, coin);
        }

        void InitPlayer()
        {
            // Each field starts from its getter, so the fields and storage agree from
            // construction.
            coinAmount = GetCoin();
            keyAmount = GetKey();
            tipAmount = GetTip();
            energyAmount = GetEnergy();
            leafAmount = GetLeaf();
            unlockSkip = GetSkip();
            unlockVip = GetVip();
        }
    }
}
