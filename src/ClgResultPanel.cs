/*
 * Shows the result of a challenge run, either a finished level (ChallengeSuccess) or an ended
 * endless run (ChallengeEnd). Those two methods open the panel and store the pending diamond and
 * coin rewards in two fields. The rewards reach GameData only when the player claims them, once
 * through RewardBtnClick or doubled after a rewarded ad through DoubleBtnClick. Claiming closes
 * this panel and the game panel, returns to the main panel, resets the challenge car's lights and
 * weather, plays currency effects and saves. While the panel is open it shows a banner and a
 * cross-promotion image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// 挑战结束界面
/// </summary>
public class ClgResultPanel : BasePanel
{
    public Text coinTxt;    // 金币文本
    public Text diamondTxt;  //钻石文本
    public Text lengthTxt;

    public Button rewardBtn;    //领取奖励按钮
    public Button doubleBtn;    //双倍按钮


    /// <summary>
    /// Pending rewards are kept as decimal; the coin amount is converted to double when it is added
    /// to GameData.coinNum.
    /// </summary>
    private decimal rewardDiamondNum;    //奖励钻石数
    private decimal rewardCoinNum;    //奖励金币数

    //互推
    public Image hudongImg;
    public Button hudongBtn;
    public Button hudongCloseBtn;
    private int insertTimes;

    private void Awake()
    {
        rewardBtn.onClick.AddListener(RewardBtnClick);
        doubleBtn.onClick.AddListener(DoubleBtnClick);

        //互推
        MrAdManager.Instance.hutuiImg = hudongImg;
        hudongBtn.onClick.AddListener(MrAdManager.Instance.ShowHuTui);
        hudongCloseBtn.onClick.AddListener(MrAdManager.Instance.CloseHuTui);
    }

    private void CloseBtnClick()
    {
        OnExit();
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        MrAdManager.Instance.ActiveHuTui();
        GameController.Instance.AdObjActive(doubleBtn.gameObject);
        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
        MrAdManager.Instance.CloseHuTui();
        MrAdManager.Instance.CloseBanner();
    }

    public override void UpdateCoin(double coin)
    {
        coinTxt.text = ((decimal)coin).FormatNum(2);
        // The coin value comes from the argument, but the diamond count is read from GameData.
        diamondTxt.text = GameData.Instance.diamondsNum.FormatNum(2);
    }

    private void RewardBtnClick()
    {
        OnExit();
        // The order matters: this panel closes first, then the game panel, and only after that is
        // the main panel entered and shown.
        UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
        UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
        ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();

        SoundControl.Instance.PlaySoundUI("umenucl01");


        EndLessMapCreater.Instance.carChallenge.SetLightNoTweener(false);
        EndLessMapCreater.Instance.carChallenge.UpdateWeather(0, true);
        SoundControl.Instance.StopWeatherBG();

        // Claiming adds the pending amounts once, at their normal value.
        GameData.Instance.diamondsNum += rewardDiamondNum;
        GameData.Instance.coinNum += (double)rewardCoinNum;

        // An effect plays only for a positive amount, so a level paying 5 diamonds and no coins
        // plays only the diamond effect.
        if (rewardDiamondNum > 0)
        {
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, Vector3.zero);
        }

        if (rewardCoinNum > 0)
        {
            CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero);
        }

        GameData.Instance.SaveData();
    }

    private void DoubleBtnClick()
    {
        MrAdManager.Instance.ShowIncent(delegate () {
            OnExit();
            UIManager.Instance.GetPanel(PanelType.GamePanel).OnExit();
            UIManager.Instance.GetPanel(PanelType.MainPanel).OnEnter();
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).ShowMainPanel();

            SoundControl.Instance.PlaySoundUI("umenucl01");
            EndLessMapCreater.Instance.carChallenge.SetLightNoTweener(false);
            EndLessMapCreater.Instance.carChallenge.UpdateWeather(0, true);
            SoundControl.Instance.StopWeatherBG();

            // This is the doubled payout: 5 pending diamonds add 10. The coin amount is doubled
            // after it is converted to double.
            GameData.Instance.diamondsNum += rewardDiamondNum * 2;
            GameData.Instance.coinNum += (double)rewardCoinNum * 2;


            if (rewardDiamondNum > 0)
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.diamond, 100, Vector3.zero);
            }

            if (rewardCoinNum > 0)
            {
                CurrencyEffect.PlayEffect(CurrencyEffect.CurrencyType.coin, 100, Vector3.zero);
            }

            GameData.Instance.SaveData();
        }, null);
    }

    public void ChallengeSuccess()
    {
        OnEnter();

        // Reset first so a level missing from the table gives no diamonds, and a level pays no
        // coins left from an earlier endless run.
        rewardDiamondNum = 0;
        rewardCoinNum = 0;
        roadData data = Table<roadData>.Find(GameData.Instance.currentLevelID);
        if (data != null) { rewardDiamondNum = data.diamonds; }
        rewardBtn.gameObject.SetActive(true);
        GameController.Instance.AdObjActive(doubleBtn.gameObject);

        // The level ID is reported before the increment below, so it names the level that was just
        // finished.
        MrAdManager.LevelFinish("level" + GameData.Instance.currentLevelID.ToString());


        // The level ID stops at 3000. Finishing level 3000 leaves the ID unchanged.
        if (GameData.Instance.currentLevelID < 3000)
        {
            GameData.Instance.currentLevelID++;
        }

        MrAdManager.Instance.EnableCommentPanel();

        // For these two channel values, an interstitial is shown on every third finished game once
        // the already incremented level ID is 4 or more. GameTimes 0 shows one, 1 and 2 skip, and
        // 3 shows again. The counter only advances when these conditions are met.
        if (TJApp.channel.Equals("oppo")|| TJApp.channel.Equals("vivo"))
        {
            if (GameData.Instance.currentLevelID >= 4)
            {
                if (GameController.Instance.GameTimes % 3 == 0)
                {
                    MrAdManager.Instance.ShowInsert();
                    Debug.Log("弹插屏---3次循环");
                }
                GameController.Instance.GameTimes++;
            }
        }

        // For this channel, an interstitial follows every success from level ID 4 on.
        if (TJApp.channel.Equals("4399"))
        {
            if (GameData.Instance.currentLevelID >= 4)
            {
                MrAdManager.Instance.ShowInsert();
            }
        }
    }

    public void ChallengeEnd()
    {
        SoundControl.Instance.PlaySound("Lose01");
        OnEnter();

        // The endless run's rewards are the counts collected by the map creator, and they are
        // displayed as they are.
        rewardCoinNum = EndLessMapCreater.Instance.getCoin;
        rewardDiamondNum = EndLessMapCreater.Instance.getDiamond;

        coinTxt.text = rewardCoinNum.FormatNum(2);
        diamondTxt.text = rewardDiamondNum.FormatNum(2);

        // The run distance is copied from the game panel into GameData and saved, but the rewards
        // are not saved until they are claimed.
        GameData.Instance.roadLength = ((GamePanel)UIManager.Instance.GetPanel(PanelType.GamePanel)).roadLength;
        lengthTxt.text = GameData.Instance.roadLength.DistanceToString();

        GameData.Instance.SaveData();
    }
}
