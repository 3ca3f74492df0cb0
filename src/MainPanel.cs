/*
 * Main screen panel: Awake wires each button once, UpdatePanel refreshes the coin, diamond,
 * attempt and level texts from GameData, and the challenge button starts an endless drive. During
 * that drive the panel stays active and is only made invisible through mainCG; ShowMainPanel makes
 * it visible again and clears the drive's coins, road and car.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面: the totals, the garage and the buttons that start a drive or open the shop and panels.
/// </summary>
public class MainPanel : BasePanel
{
    public CanvasGroup mainCG;
    public Text coinTxt;
    public Text diamondTxt;
    public Text challengeTxt;
    public Text levelTxt;

    public Button levelBtn;
    public Button challengeBtn;
    public Button shopBtn;
    public Button currencyBtn;
    public Button fastSpeedBtn;

    void Awake()
    {
        levelBtn.onClick.AddListener(LevelBtnClick);
        challengeBtn.onClick.AddListener(ChallengeBtnClick);
        // Each panel is looked up once here, so UIManager must already hold it; the button then
        // calls that panel's OnEnter.
        shopBtn.onClick.AddListener(UIManager.Instance.GetPanel(PanelType.ShopPanel).OnEnter);
        currencyBtn.onClick.AddListener(UIManager.Instance.GetPanel(PanelType.CurrencyPanel).OnEnter);
        fastSpeedBtn.onClick.AddListener(UIManager.Instance.GetPanel(PanelType.FastSpeedPanel).OnEnter);
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Makes the main screen visible again and clears what a drive left.
    /// </summary>
    public void ShowMainPanel()
    {
        // Alpha changes only visibility; the object stays active, unlike OnExit.
        mainCG.alpha = 1;
        UpdatePanel();
        EndLessMapCreater.Instance.DestroyCoinObj();
        GameController.Instance.mapCreater.DestroyRoad();
        EndLessMapCreater.Instance.carRoot.SetActive(false);
        SoundControl.Instance.PlaySoundBG("bgm");
    }

    public override void UpdatePanel()
    {
        UpdateCoin(GameData.Instance.coinNum);
        UpdateChallenge();
        levelTxt.text = "第" + GameData.Instance.currentLevelID + "关";
    }

    public override void UpdateCoin(double coin)
    {
        // The coin value comes in as a double and is cast to decimal for formatting; diamonds are
        // read from GameData here rather than passed in.
        coinTxt.text = ((decimal)coin).FormatNum(2);
        diamondTxt.text = GameData.Instance.diamondsNum.FormatNum(2);
    }

    public void UpdateChallenge()
    {
        challengeTxt.text = GameData.Instance.challengTimes.ToString();
    }

    void LevelBtnClick()
    {
        GameController.Instance.mapCreater.CreateMap();
    }

    /// <summary>
    /// Uses an attempt and starts the endless drive; with none left, offers to buy one.
    /// </summary>
    void ChallengeBtnClick()
    {
        // At zero or below, the purchase panel opens and the count stays unchanged.
        if (GameData.Instance.challengTimes <= 0)
        {
            UIManager.Instance.GetPanel(PanelType.BuyClgTimesPanel).OnEnter();
            return;
        }
        GameData.Instance.challengTimes--;
        // The spent attempt is saved at once, before any map is built.
        GameData.Instance.SaveData();
        UpdateChallenge();
        mainCG.alpha = 0;
        GameController.Instance.gameModel = GameModel.Infinite;
        EndLessMapCreater creater = EndLessMapCreater.Instance;
        // The challenge car's light is taken from the CarController on carRoot.
        creater.carChallenge.InitLight(creater.carRoot.GetComponent<CarController>().carLight);
        creater.CreateMap();
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnEnter();
    }
}
