/*
 * Holds the player's progress in one lazily created instance. The first read of Instance loads
 * every field from PlayerPrefs, falling back to starting values. SaveData writes them all back
 * under the same keys.
 */
using UnityEngine;

/// <summary>
/// The player's saved data. Instance loads it from PlayerPrefs on first use; SaveData writes it back.
/// </summary>
public class GameData
{
    static GameData _instance;
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData();
                _instance.LoadData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 1 silences every sound.
    /// </summary>
    public static int SoundOpen = 0;

    public double coinNum;
    public decimal diamondsNum;
    public decimal currencyNum;
    public int challengTimes;
    public int currentLevelID;
    public int currentUserLevel;
    public float roadLength;
    public int MaxSpeedlevel;
    public int MaxDiscountlevel;
    /// <summary>
    /// The garage: a car level per slot, 0 for an empty one.
    /// </summary>
    public int[] slots = new int[12];

    void LoadData()
    {
        // PlayerPrefs stores only ints, floats and strings, so double and decimal amounts go
        // through strings; a first run starts with 1000 coins, 20 diamonds and 3 challenges.
        coinNum = double.Parse(PlayerPrefs.GetString("coinNum", "1000"));
        diamondsNum = decimal.Parse(PlayerPrefs.GetString("diamondsNum", "20"));
        currencyNum = decimal.Parse(PlayerPrefs.GetString("currencyNum", "0"));
        challengTimes = PlayerPrefs.GetInt("challengTimes", 3);
        currentLevelID = PlayerPrefs.GetInt("currentLevelID", 1);
        currentUserLevel = PlayerPrefs.GetInt("currentUserLevel", 1);
        roadLength = PlayerPrefs.GetFloat("roadLength", 0);
        MaxSpeedlevel = PlayerPrefs.GetInt("MaxSpeedlevel", 0);
        MaxDiscountlevel = PlayerPrefs.GetInt("MaxDiscountlevel", 0);
        // The slots are saved as one comma-separated string, such as 3,0,5 for the first three;
        // slots past the saved entries stay 0, and entries beyond twelve are ignored.
        string[] saved = PlayerPrefs.GetString("slots", "").Split(',');
        for (int i = 0; i < slots.Length && i < saved.Length; i++)
        {
            // An entry that does not parse sets its slot to 0.
            int.TryParse(saved[i], out slots[i]);
        }
    }

    public void SaveData()
    {
        // R formatting round-trips the double, so the next load restores the exact coin amount.
        PlayerPrefs.SetString("coinNum", coinNum.ToString("R"));
        PlayerPrefs.SetString("diamondsNum", diamondsNum.ToString());
        PlayerPrefs.SetString("currencyNum", currencyNum.ToString());
        PlayerPrefs.SetInt("challengTimes", challengTimes);
        PlayerPrefs.SetInt("currentLevelID", currentLevelID);
        PlayerPrefs.SetInt("currentUserLevel", currentUserLevel);
        PlayerPrefs.SetFloat("roadLength", roadLength);
        PlayerPrefs.SetInt("MaxSpeedlevel", MaxSpeedlevel);
        PlayerPrefs.SetInt("MaxDiscountlevel", MaxDiscountlevel);
        PlayerPrefs.SetString("slots", string.Join(",", slots));
    }
}
