// Stand-in for the ad SDK's MrAdManager: banner, interstitial, rewarded ads, cross-promotion and level stats as console lines.
using System;
using UnityEngine.UI;

/// <summary>Ad and stats calls; every ad "plays" at once and prints a line.</summary>
public class MrAdManager
{
    static MrAdManager instance;
    public Image hutuiImg;

    public static MrAdManager Instance => instance ??= new MrAdManager();

    public void ShowBanner() => Console.WriteLine("[ad] ShowBanner");
    public void CloseBanner() => Console.WriteLine("[ad] CloseBanner");
    public void ShowInsert() => Console.WriteLine("[ad] ShowInsert");
    public void EnableCommentPanel() => Console.WriteLine("[ad] EnableCommentPanel");

    public void ShowIncent(Action reward, Action close, bool isContinue = false)
    {
        Console.WriteLine("[ad] rewarded ad");
        reward?.Invoke();
        close?.Invoke();
    }

    public void ActiveHuTui()
    {
        if (hutuiImg != null)
        {
            hutuiImg.gameObject.SetActive(true);
        }
    }

    public void CloseHuTui()
    {
        if (hutuiImg != null)
        {
            hutuiImg.gameObject.SetActive(false);
        }
    }

    public void ShowHuTui() => Console.WriteLine("[ad] ShowHuTui: opens the promoted game");

    public static void LevelStart(string level) => Console.WriteLine("[stats] LevelStart " + level);
    public static void LevelFinish(string level) => Console.WriteLine("[stats] LevelFinish " + level);
    public static void Event(string id, string key, string value) => Console.WriteLine("[stats] Event " + id + " " + key + " " + value);
}
