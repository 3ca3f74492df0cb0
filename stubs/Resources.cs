// Stand-in for Unity's assets and platform services (UnityEngine): Resources, Sprite, TextAsset, PlayerPrefs, Input, ScreenCapture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

/// <summary>An image asset (name only).</summary>
public class Sprite : Object
{
}

/// <summary>A text file asset.</summary>
public class TextAsset : Object
{
    public string text;
}

/// <summary>Loads assets from the Resources folder next to the program.</summary>
public static class Resources
{
    public static Object Load(string path) => Load(path, typeof(ScriptableObject));

    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

    static Object Load(string path, Type type)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
        foreach (string ext in new[] { ".wav", ".png", ".csv", ".txt", ".json" })
        {
            string f = file + ext;
            if (File.Exists(f))
            {
                // A .png gives a Sprite holding only its name, with no image data, unlike Unity,
                // which loads the picture.
                Object o = ext == ".wav" ? new AudioClip { length = WavLength(File.ReadAllBytes(f)) }
                    : ext == ".png" ? new Sprite()
                    : ext == ".json" ? (Object)JsonSerializer.Deserialize(File.ReadAllText(f), type, new JsonSerializerOptions { IncludeFields = true })
                    : new TextAsset { text = File.ReadAllText(f) };
                o.name = Path.GetFileName(path);
                return o;
            }
        }
        return null;
    }

    static float WavLength(byte[] b)
    {
        int rate = 0;
        for (int i = 12; i + 8 <= b.Length; i += 8 + (BitConverter.ToInt32(b, i + 4) + 1 & ~1))
        {
            string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
            if (id == "fmt ")
            {
                rate = BitConverter.ToInt32(b, i + 16);
            }
            if (id == "data")
            {
                return rate == 0 ? 0 : (float)BitConverter.ToUInt32(b, i + 4) / rate;
            }
        }
        return 0;
    }
}

/// <summary>In-memory key-value store.</summary>
public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in this dictionary for the run and are lost on exit, unlike Unity, which
    /// saves PlayerPrefs to disk between sessions.
    /// </summary>
    static Dictionary<string, object> values = new Dictionary<string, object>();

    static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static void SetInt(string key, int value) => values[key] = value;
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
    public static void SetFloat(string key, float value) => values[key] = value;
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetString(string key, string value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

/// <summary>Screen press state, set by the host.</summary>
public static class Input
{
    public static bool mouseHeld;

    /// <summary>
    /// The button number is ignored here, so every button reads the same flag, unlike Unity, which
    /// reports each mouse button separately.
    /// </summary>
    public static bool GetMouseButton(int button) => mouseHeld;
}

/// <summary>No renderer: prints the path and the active objects the shot would show.</summary>
public static class ScreenCapture
{
    /// <summary>
    /// Nothing is written to path here, unlike Unity, which saves an image file there.
    /// </summary>
    public static void CaptureScreenshot(string path)
    {
        Console.WriteLine("[capture] " + path);
        foreach (Transform t in EngineLoop.Active(EngineLoop.roots))
        {
            string line = t.name;
            for (Transform p = t.parent; p is not null; p = p.parent)
            {
                line = p.name + "/" + line;
            }
            Console.WriteLine("  " + line);
        }
    }
}
