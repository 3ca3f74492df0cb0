/*
 * SetCar stores two car levels, shows their names and sprites from SlotManager, then opens the
 * panel. The upgrade button plays a rewarded ad whose reward callback closes the panel and has
 * SlotPanel turn one garage car of carLevel into nextLevel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers, through a rewarded ad, to turn a car of one level in the garage into the next level.
/// </summary>
public class UpgradeCarPanel : BasePanel
{
    public Text carTxt;
    public Text nextCarTxt;
    public Image carImg;
    public Image nextCarImg;
    public Button upgradeBtn;
    public Button closeBtn;

    int carLevel;
    int nextLevel;

    void Awake()
    {
        upgradeBtn.onClick.AddListener(UpgradeBtnClick);
        closeBtn.onClick.AddListener(OnExit);
    }

    public void SetCar(int _carLevel, int _nextLevel)
    {
        carLevel = _carLevel;
        nextLevel = _nextLevel;
        // Both levels must be car ids known to SlotManager, which gives null for any other id.
        CarItem car = SlotManager.Instance.GetCarItemById(carLevel);
        CarItem nextCar = SlotManager.Instance.GetCarItemById(nextLevel);
        carTxt.text = car.Name;
        nextCarTxt.text = nextCar.Name;
        carImg.sprite = Resources.Load<Sprite>(car.SpritePath);
        nextCarImg.sprite = Resources.Load<Sprite>(nextCar.SpritePath);
        OnEnter();
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    void UpgradeBtnClick()
    {
        MrAdManager.Instance.ShowIncent(() =>
        {
            OnExit();
            // With no car of carLevel left in the garage, UpgradeCar changes nothing.
            SlotPanel.Instance.UpgradeCar(carLevel, nextLevel);
        }, null);
    }
}
