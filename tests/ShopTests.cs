/*
 * Xunit tests of the car shop and garage. They check BuyCarManager's buy states and prices against
 * the reached level and the counts stored in PlayerPrefs, buying with coins, ads and diamonds,
 * full-garage and low-funds tips, the upgrade that a third purchase offers, and discount cards.
 * Each test starts as a new player with 1000 coins and clicks shop buttons by name, reading
 * results from GameData and the shop labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void BuyStatesAndPricesFollowTheReachedLevel()
    {
        Data.currentUserLevel = 5;
        // Expected states for car levels 1 to 6 when level 5 is reached: 1 and 2 by coin, 3 by ad,
        // 4 by diamond, 5 locked and 6 notbuyed.
        BuyCarManager.CanBuyState[] states = { BuyCarManager.CanBuyState.coin, BuyCarManager.CanBuyState.coin, BuyCarManager.CanBuyState.ad, BuyCarManager.CanBuyState.diamon, BuyCarManager.CanBuyState.locked, BuyCarManager.CanBuyState.notbuyed };
        for (int level = 1; level <= 6; level++)
        {
            Assert.Equal(states[level - 1], BuyCarManager.Instance.GetCanBuyState(level));
        }
        Assert.Equal(300, BuyCarManager.Instance.getCarCoinPrice(2));
        PlayerPrefs.SetInt("CarBuyCount2", 2);
        // After two purchases recorded under CarBuyCount2, the 300 price becomes 300 × 1.2 × 1.2 =
        // 432, compared to 6 decimals.
        Assert.Equal(432, BuyCarManager.Instance.getCarCoinPrice(2), 6);
        Assert.Equal(20, BuyCarManager.Instance.getCarDiamondPrice(4));
        Assert.Equal(-1, BuyCarManager.Instance.CheckUpgradeCar(2));
        PlayerPrefs.SetInt("CarBuyCount10", 3);
        // CheckUpgradeCar gives -1 both for car 2 and for car 10 with three purchases.
        Assert.Equal(-1, BuyCarManager.Instance.CheckUpgradeCar(10));
    }

    [Fact]
    public void CoinBuyPutsTheCarInTheGarageAndRaisesThePrice()
    {
        Click("shopBtn");
        Click("car1/canBuy");
        Assert.Equal(1, Data.slots[0]);
        // Car 1 costs 100 of the starting 1000 coins, and its next price rises by 1.2 times to
        // 120.
        Assert.Equal(900, Data.coinNum);
        Assert.Equal("120", Text("car1/coinBox/coinPrice"));
        Assert.Equal("1", Text("SlotPanel/slot0"));
        Data.coinNum = 50;
        Panel<ShopPanel>(PanelType.ShopPanel).RefreshItemState();
        // With 50 coins, under the 120 price, the buy button can no longer be clicked.
        Assert.False(Program.Click("car1/canBuy"));
    }

    [Fact]
    public void AdDiamondAndFullGarageRows()
    {
        Data.currentUserLevel = 4;
        Data.diamondsNum = 0;
        Click("shopBtn");
        // Car 5 is above the reached level 4, so it shows as a silhouette.
        Assert.Contains("car5: carImage=car5(silhouette)", Program.Screen());
        Click("car2/adBuy");
        Assert.Equal(2, Data.slots[0]);
        Click("car3/canBuy");
        Assert.Equal("钻石不足", Text("Tip/tip"));
        // The failed diamond buy leaves the second slot empty.
        Assert.Equal(0, Data.slots[1]);

        // Filling all 12 slots makes even a coin buy fail with a tip and no charge.
        for (int i = 0; i < 12; i++)
        {
            Data.slots[i] = 1;
        }
        Click("car1/canBuy");
        Assert.Equal("车位已满", Text("Tip/tip"));
        Assert.Equal(1000, Data.coinNum);
    }

    [Fact]
    public void ThirdPurchaseOffersTheUpgradeAndItsLevelUpIsCreditedOnce()
    {
        Click("shopBtn");
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Shown("UpgradeCarPanel"));
            Click("car1/canBuy");
        }
        Click("upgradeBtn");
        Assert.Equal(2, Data.currentUserLevel);
        // After the upgrade, a car 2 sits in the first slot and the next two slots still hold car
        // 1s.
        Assert.Equal(new[] { 2, 1, 1 }, Data.slots[0..3]);
        Assert.True(Shown("LevelUpPanel"));
        double coins = Data.coinNum;
        Click("LevelUpPanel/panelRoot/rewardBtn");
        // The second click is not asserted; the balance shows that the 300-coin reward is counted
        // once.
        Program.Click("LevelUpPanel/panelRoot/rewardBtn");
        Assert.Equal(coins + 300, Data.coinNum);
        Assert.Equal(30m, Data.diamondsNum);
        Wait(0.5f);
        Assert.False(Shown("LevelUpPanel"));
    }

    [Fact]
    public void DiscountCardLowersCarPricesAndNeedsItsCoins()
    {
        Click("shopBtn");
        Data.coinNum = 5000;
        // 5000 coins is too few for this card, and 20000 then pays 10000 for it.
        Click("card201/UnlockBtn");
        Assert.Equal("金币不足", Text("Tip/tip"));
        Assert.Equal(0, Data.MaxDiscountlevel);

        Data.coinNum = 20000;
        Click("card201/UnlockBtn");
        Assert.Equal(10000, Data.coinNum);
        Assert.Equal(1, Data.MaxDiscountlevel);
        // Discount level 1 takes 5% off car 1's price of 100, which gives 95.
        Assert.Equal("95", Text("car1/coinBox/coinPrice"));
        Assert.Equal("5%", Text("car1/discountBox/recducePrice"));
        Assert.True(Shown("card201/UnLocked"));
        Transform cards = GameObject.Find("cardContent").transform;
        // After unlocking, card201 is no longer among the first two children: card101 and card202
        // lead the list.
        Assert.Equal("card101", cards.GetChild(0).name);
        Assert.Equal("card202", cards.GetChild(1).name);
    }
}
