/*
 * Xunit tests that play drives end to end. Each test starts from the fresh scene that GameTest
 * builds, clicks buttons by object name, advances time with Wait and Frame, and holds the screen
 * through Input.mouseHeld. Checks read GameData, the panels that UIManager returns, label texts
 * and the captured console. A crash is forced either by holding the screen for a long time or by
 * setting the car's speed to 100 and running one frame. Several tests call panel methods such as
 * ChallengeEnd or ChallengeSuccess directly to reach a result screen without driving.
 */
using UnityEngine;
using Xunit;

public class DriveTests : GameTest
{
    /// <summary>
    /// Looked up again on each use, so it follows whichever Car object is active at that moment.
    /// </summary>
    static CarController Car => GameObject.Find("Car").GetComponent<CarController>();

    /// <summary>
    /// Starts the challenge drive, drives, and holds the screen until the car goes over the limit.
    /// </summary>
    static void DriveToCrash()
    {
        Click("challengeBtn");
        Wait(2);
        Input.mouseHeld = true;
        Wait(4);
        Input.mouseHeld = false;
    }

    [Fact]
    public void ChallengeDriveEndsInItsResultAndReward()
    {
        DriveToCrash();
        // A new player starts with 3 attempts, as MainScreenTests shows, so starting one drive
        // leaves 2.
        Assert.Equal(2, Data.challengTimes);
        Assert.True(Panel<GamePanel>(PanelType.GamePanel).roadLength > 30);
        Assert.True(Shown("continuePanel"));
        // Letting 3.5 s pass without clicking continue brings up ClgResultPanel, whose coin label
        // is checked next.
        Wait(3.5f);
        decimal coins = EndLessMapCreater.Instance.getCoin;
        Assert.True(coins > 0);
        Assert.Equal(coins.FormatNum(2), Text("ClgResultPanel/coinTxt"));
        Click("ClgResultPanel/rewardBtn");
        // A new player has 1000 coins, so the reward adds the drive's decimal coins once, as a
        // double.
        Assert.Equal(1000 + (double)coins, Data.coinNum);
        Assert.Contains("coinTxt=" + ((decimal)Data.coinNum).FormatNum(2), Program.Screen());
        // Taking the reward leaves the drive, so no active Car object remains.
        Assert.False(Shown("Car"));
    }

    [Fact]
    public void DoubleRewardPaysTwice()
    {
        // Sets the coins and calls ChallengeEnd to reach the result panel without driving;
        // doubling 30 gives 1000 + 60 = 1060.
        EndLessMapCreater.Instance.getCoin = 30;
        Panel<ClgResultPanel>(PanelType.ClgResultPanel).ChallengeEnd();
        Click("doubleBtn");
        Assert.Equal(1060, Data.coinNum);
    }

    [Fact]
    public void ContinueGivesTheCountdownAndTheDriveAgain()
    {
        DriveToCrash();
        Click("continueBtn");
        Assert.False(Shown("continuePanel"));
        // Continuing clears any pause, so time runs at full speed again.
        Assert.Equal(1, Time.timeScale);
        Wait(2);
        Input.mouseHeld = true;
        Wait(1);
        Input.mouseHeld = false;
        Assert.True(Car.speed > 0);
        Wait(3);
        Assert.True(Shown("GamePanel"));
        Assert.False(Shown("ClgResultPanel"));

        // A crash soon after a continue gets its own full countdown.
        Car.speed = 100;
        Frame();
        Click("continueBtn");
        Wait(2);
        Car.speed = 100;
        Frame();
        Wait(1.5f);
        Assert.True(Shown("continuePanel"));
        Assert.False(Shown("ClgResultPanel"));
    }

    [Fact]
    public void AttemptsAreBoughtWithDiamondsOrAnAd()
    {
        // With 15 diamonds, the first purchase costs 10 and leaves 5, which is too few for a
        // second.
        Data.challengTimes = 0;
        Data.diamondsNum = 15;
        Click("challengeBtn");
        Assert.True(Shown("BuyClgTimesPanel"));
        Click("buyBtn");
        Assert.Equal(1, Data.challengTimes);
        Assert.Equal(5m, Data.diamondsNum);

        // OnEnter is called directly to show the panel again for the second try.
        Panel<BuyClgTimesPanel>(PanelType.BuyClgTimesPanel).OnEnter();
        Click("buyBtn");
        Assert.Equal("钻石不足", Text("Tip/tip"));
        Assert.Equal(1, Data.challengTimes);
        // The ad option adds an attempt without diamonds, and the main screen's counter follows it
        // to 2.
        Click("freeBtn");
        Assert.Equal(2, Data.challengTimes);
        Assert.Equal("2", Text("challengeTxt"));
        Wait(0.5f);
        Assert.False(Shown("BuyClgTimesPanel"));
    }

    [Fact]
    public void WeatherAlternatesAndNightLightsTheHeadlights()
    {
        Click("challengeBtn");
        CarChallengeControl weather = EndLessMapCreater.Instance.carChallenge;
        Color sky = weather.cam.backgroundColor;
        // Night turns the directional light and the sky black within about a second and switches
        // the headlight on.
        weather.ChangeWeather(WeatherType.night);
        Wait(1.1f);
        Assert.Equal(Color.black, weather.dirLight.color);
        Assert.Equal(Color.black, weather.cam.backgroundColor);
        Assert.True(weather.light1.gameObject.activeSelf);

        // Leaving night restores the white light and the sky recorded before, turns the headlight
        // off and leaves no weather object active.
        EndLessMapCreater.Instance.UpdateWeather();
        Wait(1.1f);
        Assert.Equal(Color.white, weather.dirLight.color);
        Assert.Equal(sky, weather.cam.backgroundColor);
        Assert.False(weather.light1.gameObject.activeSelf);
        Assert.DoesNotContain(weather.weatherObjs, obj => obj.activeSelf);

        EndLessMapCreater.Instance.UpdateWeather();
        Wait(1.1f);
        // With Random seeded, the next change is either night again or a weather with an active
        // object.
        Assert.True(weather.dirLight.color == Color.black || System.Array.Exists(weather.weatherObjs, obj => obj.activeSelf));

        // After the drive's result, a night level (30) and its result, then a normal level, keep
        // the day sky.
        Car.speed = 100;
        Frame();
        Wait(3.5f);
        Click("ClgResultPanel/rewardBtn");
        Data.currentLevelID = 30;
        Click("levelBtn");
        Wait(1.1f);
        // ChallengeSuccess ends the level without driving it.
        Panel<ClgResultPanel>(PanelType.ClgResultPanel).ChallengeSuccess();
        Click("ClgResultPanel/rewardBtn");
        Click("levelBtn");
        Wait(1.1f);
        Assert.Equal(sky, weather.cam.backgroundColor);
    }

    [Fact]
    public void LevelDriveEndsInItsResultAndDiamonds()
    {
        Click("levelBtn");
        Wait(2);
        // Runs at most 900 frames and holds the screen only while the speed is under 20, so the
        // car keeps moving without crashing until the result shows.
        for (int i = 0; i < 900 && !Shown("ClgResultPanel"); i++)
        {
            Input.mouseHeld = Car.speed < 20;
            Frame();
            // By frame 90 the drive is under way, so the progress label shows a percentage.
            if (i == 90)
            {
                Assert.EndsWith("%", Text("grogressTxt"));
            }
        }
        Assert.Equal(2, Data.currentLevelID);
        Click("ClgResultPanel/rewardBtn");
        // The level reward brings diamonds to 25 and leaves coins at the starting 1000.
        Assert.Equal(25m, Data.diamondsNum);
        Assert.Equal(1000, Data.coinNum);
        Assert.Equal("第2关", Text("MainPanel/levelTxt"));
    }

    [Fact]
    public void InterstitialsFollowTheChannel()
    {
        // Each pair gives a channel and how many of five level wins show an interstitial: oppo
        // shows 2, 4399 shows 4, and any other channel shows none.
        foreach ((string channel, int shown) in new[] { ("oppo", 2), ("4399", 4), ("other", 0) })
        {
            TJApp.channel = channel;
            Data.currentLevelID = 2;
            // The level, the play count and the log are reset for each channel, so every count
            // starts from the same state.
            GameController.Instance.GameTimes = 0;
            log.GetStringBuilder().Clear();
            for (int i = 0; i < 5; i++)
            {
                Panel<ClgResultPanel>(PanelType.ClgResultPanel).ChallengeSuccess();
            }
            // Splitting on the marker gives n + 1 pieces for n ads, so one is subtracted.
            Assert.Equal(shown, log.ToString().Split("[ad] ShowInsert").Length - 1);
        }
    }

    [Fact]
    public void LevelSuccessAfterAnEndlessResultPaysNoCoins()
    {
        // The 50 coins left from the endless result must not be paid out by the later level
        // reward, which gives only diamonds.
        EndLessMapCreater.Instance.getCoin = 50;
        Panel<ClgResultPanel>(PanelType.ClgResultPanel).ChallengeEnd();
        Panel<ClgResultPanel>(PanelType.ClgResultPanel).ChallengeSuccess();
        Click("ClgResultPanel/rewardBtn");
        Assert.Equal(1000, Data.coinNum);
        Assert.Equal(25m, Data.diamondsNum);
    }
}
