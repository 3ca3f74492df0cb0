/*
 * Shows one upgrade card in the shop, either a speed card (type 1) or a discount card (any other
 * type). Init fills the text and the price, then SyncItemState compares the card's level with the
 * highest level owned in BuyCarManager to choose locked, can-unlock or unlocked. Buy spends coins,
 * raises that level to the card's own level, saves, and asks ShopPanel to refresh every card, so
 * the next level in line becomes buyable. GetSortValue turns the state into a number for ordering
 * the cards.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemItem : MonoBehaviour
{
    public GameObject speed;
    public GameObject disCount;
    public GameObject UnlockBtn;
    public GameObject LockedBtn;
    public GameObject UnLocked;
    public Text percent;
    public Text cardName;
    public Text cardDesc;
    public Text price;
    /// <summary>
    /// Coin price, which is the data price times 10000.
    /// </summary>
    public double _price;
    itemData itemData;
    public ShopItemState shopItemState;
    public ShopItemItem Init(itemData _itemData)
    {
        itemData = _itemData;
        speed.SetActive(itemData.type == 1);
        disCount.SetActive(itemData.type == 2);
        // Must be set before the descriptions, which reuse percent.text.
        percent.text = UtilTools.StringBuilder(new object[] { itemData.value + "%" });
        if (itemData.type == 1)
        {
            cardName.text = UtilTools.StringBuilder(new object[] { "增益卡等级" + itemData.level });
            cardDesc.text = UtilTools.StringBuilder(new object[] { "收益增加" + percent.text });
        }
        else
        {
            cardName.text = UtilTools.StringBuilder(new object[] { "打折卡等级" + itemData.level });
            cardDesc.text = UtilTools.StringBuilder(new object[] { "价格减少" + percent.text });
        }
        // Example: a data price of 1.5 gives 15000 coins.
        this._price = itemData.price*10000f;
        price.text = NumToString(_price);
        SyncItemState();

        this.gameObject.SetActive(true);
        return this;
    }
    
    public void SyncItemState()
    {
        //判断状态
        if (itemData.type == 1)
        {
            // With MaxSpeedlevel 3, level 3 or below is unlocked, level 4 can be unlocked, and
            // level 5 or above is locked, so only the next level can be bought.
            if (itemData.level <= BuyCarManager.Instance.MaxSpeedlevel)
            {
                shopItemState = ShopItemState.unlocked;
            }
            else if (itemData.level == BuyCarManager.Instance.MaxSpeedlevel+1)
            {
                shopItemState = ShopItemState.canUnLock;
            }
            else
            {
                shopItemState = ShopItemState.locked;
            }
        }
        else
        {
            if (itemData.level <= BuyCarManager.Instance.MaxDiscountlevel)
            {
                shopItemState = ShopItemState.unlocked;
            }
            else if (itemData.level == BuyCarManager.Instance.MaxDiscountlevel+1)
            {
                shopItemState = ShopItemState.canUnLock;
            }
            else
            {
                shopItemState = ShopItemState.locked;
            }
        }
        UnlockBtn.gameObject.SetActive(shopItemState == ShopItemState.canUnLock);
        LockedBtn.gameObject.SetActive(shopItemState == ShopItemState.locked);
        UnLocked.gameObject.SetActive(shopItemState == ShopItemState.unlocked);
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
        // Equal coins are enough; only a strictly higher price blocks the purchase.
        if (_price > GameData.Instance.coinNum)
        {
            TipManager.ins.ShowText("金币不足");
            return;
        }

        GameData.Instance.coinNum -= _price;
        itemData.active = "1";
        if (itemData.type == 1)
        {
            // The level is set to this card's level, not incremented by one.
            BuyCarManager.Instance.MaxSpeedlevel = itemData.level;
            BuyCarManager.Instance.SyncSpeed();
        }
        else
        {
            BuyCarManager.Instance.MaxDiscountlevel = itemData.level;
            BuyCarManager.Instance.SyncDisCount();
        }
        // The shop is refreshed after saving so that every card, not just this one, re-reads the
        // new max levels.
        GameData.Instance.SaveData();
        ((ShopPanel)UIManager.Instance.GetPanel(PanelType.ShopPanel)).RefreshItemState();
    }
    
    /// <summary>
    /// Can-unlock cards get 0 or 1 and locked cards 2 or 3, while unlocked cards get values that
    /// grow with level.
    /// </summary>
    public int GetSortValue()
    {
        if (shopItemState == ShopItemState.canUnLock)
        {
            if (itemData.type == 1)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else if (shopItemState == ShopItemState.locked)
        {
            if (itemData.type == 1)
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
        else if(shopItemState == ShopItemState.unlocked)
        {
            if (itemData.type == 1)
            {
                // Speed and discount values overlap here: speed level 2 gives 6, and so does
                // discount level 1.
                return 4+itemData.level;
            }
            else
            {
                return 5+itemData.level; 
            }
        }
        else
        {
            // Reached only for a value outside the three named states.
            return -1;
        }
    }
    public enum ShopItemState{unlocked,locked,canUnLock}
}
