/*
 * Level-up reward popup. GetReward fills the reward rows and stores the coin and diamond amounts.
 * The player then claims them once with the reward button, or claims double through a rewarded ad
 * with the double button. Each claim adds to GameData, plays currency effects, broadcasts the new
 * coin total with event_updatecoin and starts the fade-out. Entry and exit animate a CanvasGroup
 * fade and a root scale, and the Closing flag blocks repeat exits and reward clicks until the
 * fade-out finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelUpPanel : BasePanel
{
    public Text coinTxt;
    public Text currencyTxt;
    public Text diamondTxt;
    public Text levelTxt;

    public GameObject coinReward;
    public GameObject diamondReward;
    public GameObject planeReward;

    private Text coinrewardTxt;
    private Text diamondrewardTxt;
    private Text planerewardTxt;

    public Button rewardBtn;
    public Button doubleBtn;
    /// <summary>
    /// Amounts from the last GetReward call, paid out by the reward buttons.
    /// </summary>
    private decimal coinNum;
    private decimal diamondNum;

    /// <summary>
    /// Created or fetched in OnEnter. OnExit uses it, so OnEnter must run first.
    /// </summary>
    private CanvasGroup CG;
    public Transform panelRoot;
    
    void Awake()
    {
        // The first child of each reward object holds its amount text.
        coinrewardTxt = coinReward.transform.GetChild(0).GetComponent<Text>();
        diamondrewardTxt = diamondReward.transform.GetChild(0).GetComponent<Text>();
        planerewardTxt = planeReward.transform.GetChild(0).GetComponent<Text>();
        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);
    }

    /// <summary>
    /// Refreshes the balance labels from GameData each time the panel is activated.
    /// </summary>
    void OnEnable()
    {
        coinTxt.text = MyExtension.FormatNum((decimal)GameData.Instance.coinNum,2);
        diamondTxt.text = MyExtension.FormatNum(GameData.Instance.diamondsNum,2);
        currencyTxt.text = MyExtension.FormatNum(GameData.Instance.currencyNum,2);
    }

    public override void UpdateCoin(double coinnum)
    {
        // While the panel is inactive the label is skipped; OnEnable refreshes it on the next
        // activation.
        if (gameObject.activeInHierarchy)
        {
            coinTxt.text = MyExtension.FormatNum((decimal)coinnum, 2);
        }
    }

    private void CloseBtnClick()
    {
        OnExit();
        SoundControl.Instance.PlaySoundUI("umenucl01", 1f);
    }

    public override void OnEnter()
    {
        SoundControl.Instance.PlaySoundUI("level_up", 1f);
        gameObject.SetActive(true);
        // Scale and alpha start at zero so the panel pops in from nothing. SetUpdate(true) lets
        // both tweens run even when timeScale is 0.
        panelRoot.localScale = Vector3.zero;
        CG = gameObject.GetOrAddComponent<CanvasGroup>();
        // Stops any running CanvasGroup fade before restarting the fade at zero.
        CG.DOKill();
        CG.alpha = 0f;
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        panelRoot.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        // Clearing Closing here re-enables the buttons even if an earlier fade-out never
        // completed.
        Closing = false;
        MrAdManager.Instance.ShowBanner();
    }

    private bool Closing = false;
    public override void OnExit()
    {
        // Repeat calls during a fade-out are ignored.
        if(Closing)
            return;
        Closing = true;
        CG.DOKill();
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.InBack);
        panelRoot.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(()=>
        {
            // The panel deactivates and accepts input again only after the 0.2 s scale-out
            // completes.
            gameObject.SetActive(false);
            Closing = false;
        });
        MrAdManager.Instance.CloseBanner();
    }

    private void RewardBtnClick()
    {
        if(Closing)
            return;
        SoundControl.Instance.PlaySoundUI("GetAward", 1f);
        // coinNum is a decimal here but GameData stores coins as a double, hence the cast.
        GameData.Instance.coinNum += (double)coinNum;
        GameData.Instance.diamondsNum += diamondNum;
        if(coinNum>0)
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin,100,rewardBtn.transform.position,0f);
        if(diamondNum>0)
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond,100,rewardBtn.transform.position,0f);
        // Listeners receive the new coin total, not the amount gained.
        GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin",GameData.Instance.coinNum);
        // OnExit sets Closing, so further reward clicks are ignored.
        OnExit();
        MrAdManager.Event("gold_get", "fromlevel", coinNum.ToString());
        MrAdManager.Event("dia_get", "fromlevel", diamondNum.ToString());
        MrAdManager.Event ("levelup1", "", "");
    }

    private void DoubleBtnClick()
    {
        if(Closing)
            return;
        // Payment happens only inside the first callback; nothing is passed for the second.
        MrAdManager.Instance.ShowIncent(() =>
              {
                  SoundControl.Instance.PlaySoundUI("GetAward", 1f);
                  // Double payout, so a stored 50 coins adds 100.
                  GameData.Instance.coinNum += (double)coinNum * 2;
                  GameData.Instance.diamondsNum += diamondNum * 2;
                  if(coinNum>0)
                      CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin,100,doubleBtn.transform.position,0f);
                  if(diamondNum>0)
                      CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond,100,doubleBtn.transform.position,0f);
                  
                  GameController.EventDispatcher.DispatchEvent<double>("event_updatecoin",GameData.Instance.coinNum);
                  OnExit();
                  MrAdManager.Event("gold_get", "fromlevel", (coinNum * 2).ToString());
                  MrAdManager.Event("dia_get", "fromlevel", (diamondNum * 2).ToString());
                  MrAdManager.Event ("levelup2", "", "");
              }, null, false);
    }

    public void GetReward(int addPlaneNum,decimal coinNum,int diamondNum)
    {
        // Each reward row is shown only when its amount is non-zero.
        if (coinNum != 0)
        {
            coinReward.SetActive(true);
            coinrewardTxt.text = MyExtension.FormatNum(coinNum,2);
        }else
        {
            coinReward.SetActive(false);
        }

        if (addPlaneNum != 0)
        {
            planeReward.SetActive(true);
            planerewardTxt.text = addPlaneNum.ToString();
        }
        else
        {
            planeReward.SetActive(false);
        }

        if (diamondNum != 0)
        {
            diamondReward.SetActive(true);
            diamondrewardTxt.text = diamondNum.ToString();
        }
        else
        {
            diamondReward.SetActive(false);
        }
        // The double button depends only on coins and diamonds, so a reward of planes alone hides
        // it. Otherwise its visibility is handed to GameController.AdObjActive.
        if (coinNum != 0 || diamondNum != 0)
        {
            GameController.Instance.AdObjActive(doubleBtn.gameObject);
        }
        else
        {
            doubleBtn.gameObject.SetActive(false);
        }

        this.coinNum = coinNum;
        this.diamondNum = diamondNum;
        // A coin burst plays when the reward is shown as well as when it is claimed.
        if(this.coinNum>0)
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin,100,rewardBtn.transform.position,0f);
        levelTxt.text =GameData.Instance.currentUserLevel.ToString();
        MrAdManager.Event ("person_level", GameData.Instance.currentUserLevel.ToString(), "");
    }


    /// <summary>
    /// Both overloads pass 2 to MyExtension.FormatNum, the same as the labels above.
    /// </summary>
    private string NumToString(decimal num){
        return MyExtension.FormatNum(num, 2);
    }

    private string NumToString(double num){
        return MyExtension.FormatNum((decimal)num, 2);
    }
}
