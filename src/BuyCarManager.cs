using UnityEngine;

/// <summary>
/// The car shop's rules: how each car level can be bought, its prices, the upgrade offer and the
/// bonuses of the owned upgrade cards.
/// </summary>
public class BuyCarManager
{
    static BuyCarManager _instance;
    public static BuyCarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuyCarManager();
                _instance.SyncSpeed();
                _instance.SyncDisCount();
            }
            return _instance;
        }
    }

    public enum CanBuyState { notbuyed, locked, coin, diamon, ad }

    /// <summary>
    /// Share taken off car coin prices, 0 to 1.
    /// </summary>
    public float discount;
    /// <summary>
    /// Share added to each coin picked up in a challenge drive.
    /// </summary>
    public float income;

    public int MaxSpeedlevel
    {
        get { return GameData.Instance.MaxSpeedlevel; }
        set { GameData.Instance.MaxSpeedlevel = value; }
    }

    public int MaxDiscountlevel
    {
        get { return GameData.Instance.MaxDiscountlevel; }
        set { GameData.Instance.MaxDiscountlevel = value; }
    }

    /// <summary>
    /// With U the reached level: above U not yet, level 1 always coins, U locked, U-1 diamonds,
    /// U-2 an ad, lower coins.
    /// </summary>
    public CanBuyState GetCanBuyState(int level)
    {
        int userLevel = GameData.Instance.currentUserLevel;
        if (level > userLevel)
        {
            return CanBuyState.notbuyed;
        }
        if (level == 1)
        {
            return CanBuyState.coin;
        }
        if (level == userLevel)
        {
            return CanBuyState.locked;
        }
        if (level == userLevel - 1)
        {
            return CanBuyState.diamon;
        }
        if (level == userLevel - 2)
        {
            return CanBuyState.ad;
        }
        return CanBuyState.coin;
    }

    /// <summary>
    /// Each purchase of a level raises its next price by a fifth; the discount comes off.
    /// </summary>
    public double getCarCoinPrice(int level)
    {
        int count = PlayerPrefs.GetInt("CarBuyCount" + level, 0);
        return SlotManager.Instance.GetCarItemById(level).coinPrice * System.Math.Pow(1.2, count) * (1 - discount);
    }

    public int getCarDiamondPrice(int level)
    {
        return SlotManager.Instance.GetCarItemById(level).diamondPrice;
    }

    /// <summary>
    /// After every third purchase of a level, the next level while such a car exists; else -1.
    /// </summary>
    public int CheckUpgradeCar(int level)
    {
        int count = PlayerPrefs.GetInt("CarBuyCount" + level, 0);
        if (count % 3 == 0 && SlotManager.Instance.GetCarItemById(level + 1) != null)
        {
            return level + 1;
        }
        return -1;
    }

    public void SyncSpeed()
    {
        income = CardValue(1, MaxSpeedlevel);
    }

    public void SyncDisCount()
    {
        discount = CardValue(2, MaxDiscountlevel);
    }

    float CardValue(int type, int level)
    {
        foreach (itemData item in Table<itemData>.Rows)
        {
            if (item.type == type && item.level == level)
            {
                return item.value / 100f;
            }
        }
        return 0;
    }
}
