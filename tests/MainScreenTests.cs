/*
 * Xunit tests of the main screen and the shared helpers: the starting labels and music, the small
 * panels, how SoundControl adds and removes AudioSource components, number and distance
 * formatting, the save and load round trip, and the screenshot run. Each test starts from
 * GameTest's fresh scene and reads results from active object names, label texts and the captured
 * console.
 */
using UnityEngine;
using Xunit;

public class MainScreenTests : GameTest
{
    [Fact]
    public void StartShowsTheMainScreenWithMusic()
    {
        string screen = Program.Screen();
        Assert.Contains("[MainPanel]", screen);
        // A new player's 1000 coins show as 1K.
        Assert.Contains("coinTxt=1K", screen);
        Assert.Contains("challengeTxt=3", screen);
        Assert.Contains("[challengeBtn]", screen);
        Assert.Contains("[sound] bgm (loop)", log.ToString());
    }

    [Fact]
    public void SmallPanelsOpenAndClose()
    {
        foreach (string panel in new[] { "CurrencyPanel", "FastSpeedPanel" })
        {
            Click(panel == "CurrencyPanel" ? "currencyBtn" : "fastSpeedBtn");
            Assert.True(Shown(panel));
            Click(panel + "/closeBtn");
            Assert.False(Shown(panel));
        }
    }

    [Fact]
    public void SoundsReplaceTheirTrackAndFinishedOnesGo()
    {
        GameObject scripts = GameObject.Find("Scripts");
        SoundControl sound = SoundControl.Instance;
        sound.StopBG();
        Frame();
        // Stopping the music and running a frame leaves no AudioSource on Scripts, so each sound
        // lives in its own removable source.
        Assert.Null(scripts.GetComponent<AudioSource>());

        sound.PlaySound("Start01");
        Frame();
        Assert.NotNull(scripts.GetComponent<AudioSource>());
        Wait(0.5f);
        // The source goes away within 0.5 s of playing, once the clip has ended.
        Assert.Null(scripts.GetComponent<AudioSource>());

        // A second track replaces the first, so one stop leaves none.
        sound.PlaySoundBG("bgm");
        sound.PlaySoundBG("bgm");
        sound.StopBG();
        sound.PlaySoundWeatherBG("sound_water");
        sound.PlaySoundWeatherBG("sound_wind");
        sound.StopWeatherBG();
        Frame();
        Assert.Null(scripts.GetComponent<AudioSource>());

        GameData.SoundOpen = 1;
        sound.PlaySound("Start01");
        sound.PlaySoundBG("bgm");
        sound.PlaySoundWeatherBG("sound_wind");
        // With SoundOpen at 1, none of the three play calls adds a source.
        Assert.Null(scripts.GetComponent<AudioSource>());
    }

    [Fact]
    public void NumbersAndDistancesChangeUnitAtAThousand()
    {
        // Numbers under 1000 stay plain; 1000 becomes 1K and 1234567 becomes 1.23M with two
        // decimals. Distances drop the fraction below 1000 (999.9 gives 999m) and switch to km
        // from 1000 (1234 gives 1.23km).
        Assert.Equal("950", 950m.FormatNum(2));
        Assert.Equal("1K", 1000m.FormatNum(2));
        Assert.Equal("1.23M", 1234567m.FormatNum(2));
        Assert.Equal("999m", 999.9f.DistanceToString());
        Assert.Equal("1km", 1000f.DistanceToString());
        Assert.Equal("1.23km", 1234f.DistanceToString());
    }

    [Fact]
    public void SavedDataLoadsTheSame()
    {
        Data.coinNum = 1234.5;
        Data.diamondsNum = 77;
        Data.challengTimes = 9;
        Data.currentLevelID = 12;
        Data.MaxDiscountlevel = 2;
        Data.slots[3] = 4;
        Data.SaveData();
        // Clearing the singleton makes the next Data access reload from PlayerPrefs, so the checks
        // read what was saved.
        typeof(GameData).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Assert.Equal(1234.5, Data.coinNum);
        Assert.Equal(77m, Data.diamondsNum);
        Assert.Equal(9, Data.challengTimes);
        Assert.Equal(12, Data.currentLevelID);
        Assert.Equal(2, Data.MaxDiscountlevel);
        Assert.Equal(4, Data.slots[3]);
    }

    [Fact]
    public void ScreenShotCapturesEachItemAloneInTurn()
    {
        // The returned value is how long the whole capture run takes.
        float seconds = Scene.BuildScreenShot();
        Wait(4.1f);
        // By 4.1 s exactly one capture that lists a parent/ object has been taken.
        Assert.Single(log.ToString().Split("[capture]"), part => part.Contains("parent/"));
        Wait(seconds - 4.1f);
        string[] shots = log.ToString().Split("[capture]");
        // The piece before the first marker plus one per shot gives 11 pieces for 10 shots.
        Assert.Equal(11, shots.Length);
        for (int i = 1; i < shots.Length; i++)
        {
            // Shot i is saved as (i-1).png and lists only car i under parent; for example, the
            // first shot names 0.png and parent/car1(Clone).
            Assert.Contains(i - 1 + ".png", shots[i]);
            Assert.Single(shots[i].Split('\n'), line => line.Contains("parent/"));
            Assert.Contains("parent/car" + i + "(Clone)", shots[i]);
        }
    }
}
