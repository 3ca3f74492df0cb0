/*
 * Drives one car entry in the shop for a given car level. Init looks up the car's name and sprite,
 * then calls SyncItemState, which asks BuyCarManager for the car's buy state and shows the
 * matching button, price box and discount badge. SyncItemState also caches the price and state
 * that Buy later reads. Buy spends coins, diamonds or a rewarded ad to place the car through
 * SlotPanel, re-syncs this entry, then broadcasts the coin total and saves game data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCarItem : MonoBehaviour
{
    public Image carImage;
    public Text carName;
    public Text carLevelText;
    public Button canBuy;
    public GameObject adBuy;
    public GameObject canNotBuy;
    public Text diamondPrice;
    public Text coinPrice;
    /// <summary>
    /// Car level; also serves as the id passed to SlotManager and SlotPanel.
    /// </summary>
    int carLevel;
    public Text recducePrice;
    CarItem carItem;

    /// <summary>
    /// Filled only by SyncItemState, so Buy charges the price from the latest sync rather than
    /// looking it up again.
    /// </summary>
    double coinPriceCost;
    int diamondPriceCost;
    BuyCarManager.CanBuyState canBuyState;
    /// <summary>
    /// Returns this so a caller can create and set up an entry in one expression.
    /// </summary>
    public ShopCarItem Init(int _carLevel)
    {
        carLevel = _carLevel;
        carLevelText.text = carLevel.ToString();
        carItem = SlotManager.Instance.GetCarItemById(carLevel);
        carName.text = carItem.Name;
        carImage.sprite = Resources.Load<Sprite>(carItem.SpritePath);
        // Scale is set before SetNativeSize, which resizes the rect but keeps this 0.7 scale.
        carImage.transform.localScale = Vector3.one * 0.7f;
        carImage.SetNativeSize();
        SyncItemState();
        this.gameObject.SetActive(true);
        return this;
    }

    public void SyncItemState()
    {

        canBuyState = BuyCarManager.Instance.GetCanBuyState(carLevel);
        // The buy button is hidden for the notbuyed and ad states and shown for all others.
        canBuy.gameObject.SetActive(!(canBuyState == BuyCarManager.CanBuyState.notbuyed || canBuyState == BuyCarManager.CanBuyState.ad));
        adBuy.gameObject.SetActive(canBuyState == BuyCarManager.CanBuyState.ad);
        canNotBuy.gameObject.SetActive(canBuyState == BuyCarManager.CanBuyState.locked);
        diamondPrice.transform.parent.gameObject.SetActive(canBuyState == BuyCarManager.CanBuyState.diamon);
        coinPrice.transform.parent.gameObject.SetActive(canBuyState == BuyCarManager.CanBuyState.coin);
        // A car never bought is drawn as a black silhouette.
        carImage.color = canBuyState == BuyCarManager.CanBuyState.notbuyed ? Color.black : Color.white;
        // Hidden by default; only the coin branch can show it again.
        recducePrice.transform.parent.gameObject.SetActive(false);
        switch (canBuyState)
        {
            case BuyCarManager.CanBuyState.coin:
                coinPriceCost = BuyCarManager.Instance.getCarCoinPrice(carLevel);
                coinPrice.text = MyExtension.FormatNum((decimal)coinPriceCost, 2);
                // Coin purchases are gated here by the button state, because the coin branch of
                // Buy does not check the balance again.
                canBuy.interactable = coinPriceCost <= GameData.Instance.coinNum;

                // Percent is truncated, then raised by one if it is not a multiple of five:
                // discount 0.24 gives 24, then 25; 0.13 gives 13, then 14, not 15.
                int discount = (int) (BuyCarManager.Instance.discount*100);
                if (discount % 5 != 0)
                {
                    discount++;
                }
                // The badge text is set below even when the badge is hidden.
                recducePrice.transform.parent.gameObject.SetActive(discount > 0);
                recducePrice.text = UtilTools.StringBuilder(new object[] { discount, "%" });
                break;

            case BuyCarManager.CanBuyState.diamon:
                diamondPriceCost = BuyCarManager.Instance.getCarDiamondPrice(carLevel);
                diamondPrice.text = diamondPriceCost.ToString();
                // Always clickable; the diamond balance is checked inside Buy instead.
                canBuy.interactable = true;
                break;
        }
    }
          string NumToString(decimal num)
    {
        return MyExtension.FormatNum(num, 2);
    }
    string NumToString(double num)
    {
        return MyExtension.FormatNum((decimal)num, 2);
    }

    public void Buy()
    {
        switch (canBuyState)
        {
            case BuyCarManager.CanBuyState.coin:
                // Currency is deducted only when SlotPanel reports the car was created.
                if (SlotPanel.Instance.CreateCarItemByID(carLevel))
                {
                    GameData.Instance.coinNum -= coinPriceCost;
                    TipManager.ins.ShowText("购买成功");
                    // Per-level purchase counter kept in PlayerPrefs under "CarBuyCount" plus the
                    // level.
                    int count = PlayerPrefs.GetInt("CarBuyCount" + carLevel, 0);
                    count++;
                    PlayerPrefs.SetInt("CarBuyCount" + carLevel, count);
                    // A return value of -1 means no upgrade is offered; anything else is the level
                    // passed to the upgrade panel.
                    int nextLevel=BuyCarManager.Instance.CheckUpgradeCar(carLevel);
                    if (nextLevel!=-1)
                    {
                        ((UpgradeCarPanel)UIManager.Instance.GetPanel(PanelType.UpgradeCarPanel)).SetCar(carLevel,nextLevel);
                    }
                    // Re-sync so the price and the button's interactable state reflect the new
                    // balance.
                    SyncItemState();
                    SoundControl.Instance.PlaySoundUI("BuyCar");
                    MrAdManager.Event("car_level", "buylevel", carLevel.ToString());
                }
                break;

            case BuyCarManager.CanBuyState.diamon:
                if (GameData.Instance.diamondsNum < diamondPriceCost)
                {
                    TipManager.ins.ShowText("钻石不足");
                }
                else if (SlotPanel.Instance.CreateCarItemByID(carLevel))
                {
                    GameData.Instance.diamondsNum -= diamondPriceCost;

                    SoundControl.Instance.PlaySoundUI("BuyCar");
                    TipManager.ins.ShowText("购买成功");
                    MrAdManager.Event("car_level", "buylevel", carLevel.ToString());
                    MrAdManager.Event("dia_buy", "buycar", diamondPriceCost.ToString());
                    SyncItemState();
                }

                break;

            case BuyCarManager.CanBuyState.ad:

                // Granting the car happens inside the reward callback, not in this method body.
                MrAdManager.Instance.ShowIncent(() =>
                {
                    if (SlotPanel.Instance.CreateCarItemByID(carLevel))
                    {
                        TipManager.ins.ShowText("免费领取成功");
                        SyncItemState();
                        SoundControl.Instance.PlaySoundUI("BuyCar");
                    }
                    // This event is logged whether or not the car was created.
                    MrAdManager.Event("getadvcarz", string.Empty, string.Empty);
                }, null, false);


                break;
        }

        // Runs after every branch, including ones where nothing was bought.
        GameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
        GameData.Instance.SaveData();

    }
}
