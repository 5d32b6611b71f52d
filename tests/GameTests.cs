/*
 * Checks three things: DataCentre's save and load round-trip through PlayerPrefs, which ads the
 * NoAds flag and going offline refuse, and what the main menu shows on start. DataCentre and
 * PlayerPrefs are static and shared by every test in the run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void SaveThenLoadKeepsEveryFieldWithCashUnderTotalCash()
    {
        // Emptied first so earlier tests leave nothing behind; an empty store loads as level 1,
        // not 0.
        PlayerPrefs.DeleteAll();
        DataCentre.Load();
        Assert.Equal(1, DataCentre.CurrentLevel);
        (DataCentre.CurrentLevel, DataCentre.BikeID, DataCentre.TotalCash) = (7, 2, 1234);
        DataCentre.UnlockLevels[10] = DataCentre.Bike3Buy = DataCentre.NoAds = true;
        DataCentre.Save();
        Assert.Equal(1234, PlayerPrefs.GetInt("TotalCash"));
        (DataCentre.CurrentLevel, DataCentre.BikeID, DataCentre.TotalCash) = (0, 0, 0);
        DataCentre.UnlockLevels[10] = DataCentre.Bike3Buy = DataCentre.NoAds = false;
        // The fields were reset just above, so the next two asserts pass only if Load reads each
        // value back from PlayerPrefs.
        DataCentre.Load();
        Assert.Equal((7, 2, 1234), (DataCentre.CurrentLevel, DataCentre.BikeID, DataCentre.TotalCash));
        Assert.True(DataCentre.UnlockLevels[10] && DataCentre.Bike3Buy && DataCentre.NoAds);
        // Flags that were never set, such as UnlockLevels[9] beside index 10, must stay false.
        Assert.False(DataCentre.Bike2Buy || DataCentre.Bike4Buy || DataCentre.UnlockLevels[9]);
    }

    [Fact]
    public void NoAdsRefusesInterstitialsButNotRewardedVideos()
    {
        Play.Menu("NoAds=1");
        var ads = Singleton<AdsManager>.Instance;
        Assert.False(ads.IsAdAvailable(AdsManager.AdType.INTERSTATIAL));
        Assert.True(ads.IsAdAvailable(AdsManager.AdType.REWARDED_VIDEO));
        Play.Menu("");
        Assert.True(Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.INTERSTATIAL));
        Play.Type(null, "offline");
        Assert.False(Singleton<AdsManager>.Instance.IsAdAvailable(AdsManager.AdType.REWARDED_VIDEO));
    }

    [Fact]
    public void StartingShowsTheMenuOneMusicManagerAndTheSavedCash()
    {
        Play.Menu("TotalCash=250");
        Assert.True(Play.On("MainMenuPanel"));
        Assert.Single(Object.FindObjectsOfType<AudioSource>(), a => a.gameObject.tag == "MusicManager");
        Assert.Equal("250", Game.Find<Text>("TotalCashText").text);
    }
}
