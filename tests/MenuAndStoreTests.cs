/*
 * Checks the Store's coin display and purchase notice, its back button, and the main menu button
 * that steps through a list of other games and prints each entry's store link.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndStoreTests : GameTest
{
    [Fact]
    public void StoreAnnouncesEachRiseInCoinsOnce()
    {
        Run("set PlayerPrefs.CurrentCash 1000", "load Store", "wait 0.1");
        Store s = Find<Store>();
        Assert.Equal("x 1000", s.currentCash.text);
        Assert.False(s.PurchasedScreen.activeSelf);

        // A rise from 1000 to 6000 coins is announced as a pack of 5000, the difference between
        // the two.
        Run("set PlayerPrefs.CurrentCash 6000", "wait 0.02");
        Assert.Equal("x 6000", s.currentCash.text);
        Assert.Equal("PACK OF 5000 COINS PURCHASED SUCESSFULLY.", s.PurchasedScreen.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.True(s.PurchasedScreen.activeSelf);
        Run("click onClickOk", "wait 0.1");
        Assert.False(s.PurchasedScreen.activeSelf);
    }

    [Fact]
    public void StoreBackReturnsToTheSavedScene()
    {
        // Going back to ObjectSelection shows a loading screen and finishes within 0.1 seconds,
        // while going back to MainMenu shows none and takes up to 0.6.
        Run("set PlayerPrefs.SceneName ObjectSelection", "load Store", "click onClickBack");
        Assert.True(Find<Store>().loadingScreen.activeSelf);
        Run("wait 0.1");
        Assert.Equal("ObjectSelection", ActiveScene);

        Run("set PlayerPrefs.SceneName MainMenu", "load Store", "click onClickBack");
        Assert.False(Find<Store>().loadingScreen.activeSelf);
        Run("wait 0.6");
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void OtherGamesOpensTheSavedEntryAndMovesToTheNext()
    {
        OtherGames o = Find<OtherGames>();
        Image icon = o.transform.GetChild(0).GetComponent<Image>();
        Assert.Same(o.otherGamesData[0].icon, icon.sprite);
        // The click prints the current entry's link and moves the icon on to the next entry.
        Run("click otherGames");
        Assert.Contains("market://details?id=" + o.otherGamesData[0].link, output.ToString());
        Assert.Same(o.otherGamesData[1].icon, icon.sprite);
    }

    [Fact]
    public void OtherGamesWrapsToTheFirstEntry()
    {
        // With index 2 saved, the click opens entry 2, the saved index wraps to 0 and entry 0's
        // icon is shown.
        Run("set PlayerPrefs.OtherGames 2", "load MainMenu", "click otherGames");
        OtherGames o = Find<OtherGames>();
        Assert.Contains("market://details?id=" + o.otherGamesData[2].link, output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("OtherGames"));
        Assert.Same(o.otherGamesData[0].icon, o.transform.GetChild(0).GetComponent<Image>().sprite);
    }
}
