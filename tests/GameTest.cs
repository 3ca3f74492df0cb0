/*
 * Base class for the game's xunit tests. Its constructor resets saved and static state, seeds
 * Random and builds the scene before every test, and its helpers drive the host by object name.
 * Tests run one at a time because all of this state is static.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new player on the player's freshly built scene, with the console captured.
/// </summary>
public abstract class GameTest
{
    protected StringWriter log = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        foreach (Type type in new[] { typeof(GameData), typeof(BuyCarManager) })
        {
            // Clearing _instance makes GameData and BuyCarManager rebuild on their next access
            // from the emptied PlayerPrefs.
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        // The same roads, coins and weathers in every run.
        typeof(UnityEngine.Random).GetField("rng", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(1));
        // 0 keeps sound on; MainScreenTests shows that 1 stops new sounds from playing.
        GameData.SoundOpen = 0;
        TJApp.channel = "";
        Input.mouseHeld = false;
        // Tests search the captured output for sound, ad and capture lines.
        Console.SetOut(log);
        Scene.BuildGame();
        Frame();
    }

    protected static GameData Data => GameData.Instance;

    protected static void Frame() => EngineLoop.RunFrame(Program.FrameTime);

    protected static void Wait(float seconds) => Program.Wait(seconds);

    protected static void Click(string name)
    {
        // Fails the test when the named object cannot be clicked, then runs one frame so the click
        // takes effect.
        Assert.True(Program.Click(name), "cannot click " + name);
        Frame();
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static T Panel<T>(PanelType type) where T : BasePanel => (T)UIManager.Instance.GetPanel(type);
}
