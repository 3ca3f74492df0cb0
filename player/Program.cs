/*
 * Runs the game as a text player on standard input. Main builds a scene through Scene, then for
 * each recognized command applies it, advances one frame of FrameTime and prints Screen. Click
 * invokes a button's listeners directly, and Wait advances whole frames. Screen walks the Canvas
 * panels, then adds the car's drive line and the tip, reading the state the scene's scripts keep.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the scene, runs frames, passes clicks and the screen press, prints the
/// screen. Commands on standard input: click NAME, hold, release, wait SECONDS, quit.
/// </summary>
public static class Program
{
    public const float FrameTime = 1 / 30f;

    public static void Main(string[] args)
    {
        // With the argument screenshot, only the screenshot scene runs, for the seconds
        // BuildScreenShot returns, and no input is read or screen printed.
        if (args.Length > 0 && args[0] == "screenshot")
        {
            Wait(Scene.BuildScreenShot());
            return;
        }
        Scene.BuildGame();
        EngineLoop.RunFrame(FrameTime);
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps the rest of the line as one argument, even
            // when it contains spaces.
            string[] words = line.Trim().Split(' ', 2);
            switch (words[0])
            {
                case "click":
                    if (!Click(words[1]))
                    {
                        Console.WriteLine("cannot click " + words[1]);
                    }
                    break;
                case "hold":
                    // The press stays held across every later frame, waits included, until release
                    // clears it.
                    Input.mouseHeld = true;
                    break;
                case "release":
                    Input.mouseHeld = false;
                    break;
                case "wait":
                    // Invariant culture makes wait 0.5 parse the same under any system locale.
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("commands: click NAME, hold, release, wait SECONDS, quit");
                    // continue skips the frame and the print, so an unknown command does not
                    // advance time.
                    continue;
            }
            // Every handled command, a failed click too, is followed by one more frame, so wait 1
            // advances 30 frames in Wait plus this one.
            EngineLoop.RunFrame(FrameTime);
            Console.Write(Screen());
        }
    }

    /// <summary>
    /// Clicks an active, interactable button found by its name or a path ending in it.
    /// </summary>
    public static bool Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        // A missing object, an object without a Button and a non-interactable button all give
        // false, and no listener runs.
        if (button == null || !button.interactable)
        {
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    public static void Wait(float seconds)
    {
        // The half-frame margin keeps float drift from adding a frame: for 1 second, t is k/30 and
        // the loop runs while k < 29.5, so 30 frames; 0.02 seconds gives one frame, and 0 or less
        // gives none.
        for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
        {
            EngineLoop.RunFrame(FrameTime);
        }
    }

    /// <summary>
    /// Every visible panel with its texts and buttons, the drive and the tip.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("----\n");
        Transform canvas = GameObject.Find("Canvas").transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            Transform panel = canvas.GetChild(i);
            CanvasGroup group = panel.GetComponent<CanvasGroup>();
            // Inactive panels, panels faded to alpha 0 and the Tip panel, which is printed last,
            // are skipped.
            if (!panel.gameObject.activeSelf || panel.name == "Tip" || (group != null && group.alpha == 0))
            {
                continue;
            }
            screen.Append("[" + panel.name + "]\n");
            for (int j = 0; j < panel.childCount; j++)
            {
                Transform part = panel.GetChild(j);
                // Parts named ...Content or panelRoot are lists, so each child gets its own line;
                // any other part is one line holding all its descendants.
                bool rows = part.name.EndsWith("Content") || part.name == "panelRoot";
                for (int k = 0; k < (rows ? part.childCount : 1); k++)
                {
                    Transform row = rows ? part.GetChild(k) : part;
                    string text = Describe(row);
                    if (text.Length > 0)
                    {
                        screen.Append("  " + row.name + ":" + text + "\n");
                    }
                }
            }
        }
        GameObject car = GameObject.Find("Car");
        // The scene build leaves the car inactive until a level activates it, so the drive line
        // appears only from then on.
        if (car != null)
        {
            CarChallengeControl weather = GameObject.Find("CarChallengeControl").GetComponent<CarChallengeControl>();
            string effect = "";
            foreach (GameObject obj in weather.weatherObjs)
            {
                // Each active weather object adds its name with a leading space, such as " rain
                // snow"; none gives " normal".
                effect += obj.activeSelf ? " " + obj.name : "";
            }
            CarController carController = car.GetComponent<CarController>();
            screen.Append("  drive: speed " + carController.speed.ToString("f0") + "/" + carController.roadMaxSpeed
                + ", segments " + GameObject.Find("EndLessMapCreater").transform.childCount
                + ", light " + (weather.dirLight.color == Color.black ? "dark" : "day")
                + ", sky " + (weather.cam.backgroundColor == Color.black ? "dark" : "day")
                + ", headlights " + (weather.light1 != null && weather.light1.gameObject.activeSelf ? "on" : "off")
                + ", weather" + (effect.Length > 0 ? effect : " normal") + "\n");
        }
        GameObject tip = GameObject.Find("Tip/tip");
        // The tip text is built inactive, so this line appears only while it is switched on.
        if (tip != null)
        {
            screen.Append("  tip: " + tip.GetComponent<Text>().text + "\n");
        }
        return screen.ToString();
    }

    /// <summary>
    /// The visible texts (name=text), images (name=sprite) and buttons ([name], or (name) when not
    /// interactable) of an object and its active children.
    /// </summary>
    static string Describe(Transform t)
    {
        // An inactive object returns before its children are visited, so its whole subtree is
        // hidden.
        if (!t.gameObject.activeSelf)
        {
            return "";
        }
        string text = "";
        Text txt = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Button button = t.GetComponent<Button>();
        if (txt != null && txt.enabled && txt.text.Length > 0)
        {
            text += " " + t.name + "=" + txt.text;
        }
        if (image != null && image.sprite != null)
        {
            text += " " + t.name + "=" + image.sprite.name + (image.color == Color.black ? "(silhouette)" : "");
        }
        if (button != null)
        {
            text += button.interactable ? " [" + t.name + "]" : " (" + t.name + ")";
        }
        for (int i = 0; i < t.childCount; i++)
        {
            text += Describe(t.GetChild(i));
        }
        return text;
    }
}
