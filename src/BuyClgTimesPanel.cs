/*
 * Shows a popup that adds one challenge attempt, either by spending 10 diamonds or by watching a
 * rewarded ad. OnEnter fades the backdrop in and scales the panel up, and OnExit plays the reverse
 * animation. A banner ad is shown while the panel is open. Both purchase paths raise
 * GameData.challengTimes, refresh the main panel's challenge display, close the popup and then
 * save.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 购买挑战次数界面
/// </summary>
public class BuyClgTimesPanel : BasePanel
{
    public Image recttransImg;
    public Transform panel;

    public Button buyBtn;
    public Button freeBtn;
    public Button closeBtn;

    private void Awake()
    {
        buyBtn.onClick.AddListener(BuyBtnClick);
        freeBtn.onClick.AddListener(FreeBtnClick);
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);

        // Resetting colour and scale makes every open start its animation from fully transparent
        // and zero size.
        recttransImg.color = new Color(0, 0, 0, 0f);
        panel.localScale = Vector3.zero;

        recttransImg.DOFade(0.9f, 0.2F);
        // SetUpdate(true) runs this tween on unscaled time, so it still plays when Time.timeScale
        // is zero; the fade above has no such call.
        panel.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete( delegate () {}  );

        MrAdManager.Instance.ShowBanner();
    }

    public override void OnExit()
    {
        recttransImg.DOFade(0f, 0.2F);
        // The object is deactivated only when the tween completes, so the 0.2 s close animation
        // stays visible.
        panel.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(delegate () {
            gameObject.SetActive(false);
        });

        MrAdManager.Instance.CloseBanner();
    }

    private void BuyBtnClick()
    {
        // The price is fixed at 10 diamonds; with exactly 10 the purchase succeeds and leaves 0.
        if (GameData.Instance.diamondsNum >= 10)
        {
            GameData.Instance.diamondsNum -= 10;
            GameData.Instance.challengTimes++;
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateChallenge();
            OnExit();

            GameData.Instance.SaveData();
            TipManager.ins.ShowText("购买成功");
        }
        else
        {
            TipManager.ins.ShowText("钻石不足");
        }
    }

    private void FreeBtnClick()
    {
        // The attempt is granted only inside the success callback given to ShowIncent; nothing is
        // passed as the second callback.
        MrAdManager.Instance.ShowIncent(delegate () {
            GameData.Instance.challengTimes++;
            ((MainPanel)UIManager.Instance.GetPanel(PanelType.MainPanel)).UpdateChallenge();
            OnExit();

            GameData.Instance.SaveData();
        }, null);
    }

    private void CloseBtnClick()
    {
        OnExit();
    }

}
