using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage on the main screen: 12 slots kept in GameData, each showing its car's level.
/// </summary>
public class SlotPanel : MonoBehaviour
{
    public static SlotPanel Instance;

    public Text[] slotTxts;

    void Awake()
    {
        Instance = this;
        ShowSlots();
    }

    /// <summary>
    /// Puts a car of that level into the first free slot; false with the garage full.
    /// </summary>
    public bool CreateCarItemByID(int id)
    {
        int index = System.Array.IndexOf(GameData.Instance.slots, 0);
        if (index == -1)
        {
            TipManager.ins.ShowText("车位已满");
            return false;
        }
        SetSlot(index, id);
        return true;
    }

    /// <summary>
    /// Turns one car of carLevel in the garage into nextLevel.
    /// </summary>
    public void UpgradeCar(int carLevel, int nextLevel)
    {
        int index = System.Array.IndexOf(GameData.Instance.slots, carLevel);
        if (index != -1)
        {
            SetSlot(index, nextLevel);
        }
    }

    /// <summary>
    /// A car above the reached level raises it and opens the level-up reward.
    /// </summary>
    void SetSlot(int index, int id)
    {
        GameData.Instance.slots[index] = id;
        if (id > GameData.Instance.currentUserLevel)
        {
            GameData.Instance.currentUserLevel = id;
            CarItem car = SlotManager.Instance.GetCarItemById(id);
            LevelUpPanel levelUp = (LevelUpPanel)UIManager.Instance.GetPanel(PanelType.LevelUpPanel);
            levelUp.OnEnter();
            levelUp.GetReward(0, car.coinPrice, car.diamondPrice);
        }
        GameData.Instance.SaveData();
        ShowSlots();
    }

    void ShowSlots()
    {
        for (int i = 0; i < slotTxts.Length; i++)
        {
            int id = GameData.Instance.slots[i];
            slotTxts[i].text = id == 0 ? string.Empty : id.ToString();
        }
    }
}
