using UnityEngine;

/// <summary>
/// The saved game: chosen level and bike, cash, unlocked levels and purchases, kept in PlayerPrefs.
/// UnlockLevels is indexed by level number, 1 to 10.
/// </summary>
public static class DataCentre
{
    public static int CurrentLevel = 1;
    public static int BikeID;
    public static int TotalCash;
    public static bool[] UnlockLevels = new bool[11];
    public static bool Bike2Buy;
    public static bool Bike3Buy;
    public static bool Bike4Buy;
    public static bool NoAds;

    public static void Load()
    {
        // A missing level reads as 1, since levels are numbered from 1.
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        BikeID = PlayerPrefs.GetInt("BikeID");
        TotalCash = PlayerPrefs.GetInt("TotalCash");
        for (int i = 0; i < UnlockLevels.Length; i++)
        {
            UnlockLevels[i] = PlayerPrefs.GetInt("UnlockLevel" + i) == 1;
        }
        Bike2Buy = PlayerPrefs.GetInt("Bike2Buy") == 1;
        Bike3Buy = PlayerPrefs.GetInt("Bike3Buy") == 1;
        Bike4Buy = PlayerPrefs.GetInt("Bike4Buy") == 1;
        NoAds = PlayerPrefs.GetInt("NoAds") == 1;
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
        PlayerPrefs.SetInt("BikeID", BikeID);
        PlayerPrefs.SetInt("TotalCash", TotalCash);
        for (int i = 0; i < UnlockLevels.Length; i++)
        {
            PlayerPrefs.SetInt("UnlockLevel" + i, UnlockLevels[i] ? 1 : 0);
        }
        PlayerPrefs.SetInt("Bike2Buy", Bike2Buy ? 1 : 0);
        PlayerPrefs.SetInt("Bike3Buy", Bike3Buy ? 1 : 0);
        PlayerPrefs.SetInt("Bike4Buy", Bike4Buy ? 1 : 0);
        PlayerPrefs.SetInt("NoAds", NoAds ? 1 : 0);
    }
}
