/*
 * Checks the rifle selection screen: browsing rifles with their names, prices, stat bars and
 * locks, buying with saved coins, and the buttons that lead to other scenes. Load saves the coin
 * amount before the scene opens, so the screen reads it when it starts. Shown tells which rifle
 * model is active, and Bar reads a stat row's bar, which sits at child 1 of that row.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectSelectionTests : GameTest
{
    static ObjectSelection Load(string cash)
    {
        Run("set PlayerPrefs.CurrentCash " + cash, "load ObjectSelection");
        return Find<ObjectSelection>();
    }

    static bool Shown(ObjectSelection s, int rifle) => s.Guns.transform.GetChild(rifle).gameObject.activeSelf;

    static float Bar(ObjectSelection s, int stat) => s.properties.transform.GetChild(stat).GetChild(1).GetComponent<Image>().fillAmount;

    [Fact]
    public void BrowsingShowsOneRifleWithItsStatsAndLock()
    {
        // With only 700 coins, rifle 0 shows Select rather than Buy, so it counts as owned from
        // the start.
        ObjectSelection s = Load("700");
        Assert.True(Shown(s, 0));
        Assert.Equal("Armalite AR-50", s.sniperName.text);
        Assert.Equal("x 700", s.currentCash.text);
        Assert.True(s.selectButton.activeSelf);
        Assert.False(s.buyButton.activeSelf);

        Run("click OnClickNext");
        Assert.False(Shown(s, 0));
        Assert.True(Shown(s, 1));
        Assert.Equal("Savage 10FP", s.sniperName.text);
        Assert.Equal("120000", s.gunPrice.text);
        Assert.Equal(new[] { 0.3f, 0.35f, 0.4f }, new[] { Bar(s, 0), Bar(s, 1), Bar(s, 2) });
        Assert.True(s.buyButton.activeSelf && s.lockImage.activeSelf && s.priceDetail.activeSelf);
        Assert.False(s.selectButton.activeSelf);
    }

    [Fact]
    public void BrowsingWrapsBetweenTheLastAndFirstRifle()
    {
        ObjectSelection s = Load("0");
        // Going back from rifle 0 wraps to rifle 5, and going forward from rifle 5 wraps to rifle
        // 0.
        Run("click OnClickPrevious");
        Assert.True(Shown(s, 5));
        Assert.Equal("SC-76 Thunderbolt", s.sniperName.text);
        Run("click OnClickNext");
        Assert.True(Shown(s, 0));
        Assert.False(Shown(s, 5));
    }

    [Fact]
    public void BuyingARifleTakesItsPriceAndOwnsIt()
    {
        ObjectSelection s = Load("150000");
        // While the confirmation is open the rifle models are hidden, and declining brings them
        // back without buying anything.
        Run("click OnClickNext", "click OnClickBuy");
        Assert.True(s.confirmationScreen.activeSelf);
        Assert.False(s.Guns.activeSelf);
        Run("click OnClickBuyNo");
        Assert.False(s.confirmationScreen.activeSelf);
        Assert.True(s.Guns.activeSelf);

        // Confirming with 150000 coins takes the 120000 price and leaves 30000. It also saves the
        // Gun1 flag, so Select replaces Buy.
        Run("click OnClickBuy", "click OnClickBuyYes");
        Assert.Equal(1, PlayerPrefs.GetInt("Gun1"));
        Assert.Equal(30000, PlayerPrefs.GetInt("CurrentCash"));
        Assert.Equal("x 30000", s.currentCash.text);
        Assert.True(s.selectButton.activeSelf);
        Assert.False(s.buyButton.activeSelf);
        Assert.True(s.Guns.activeSelf);
    }

    [Fact]
    public void BuyingWithoutEnoughCoinsSaysHowManyAreMissing()
    {
        ObjectSelection s = Load("45000");
        // 45000 coins against a 120000 price leaves 75000 missing, so nothing is bought and the
        // coins stay as they were.
        Run("click OnClickNext", "click OnClickBuy", "click OnClickBuyYes");
        Assert.Equal("YOU NEED 75000 MORE COINS TO UNLOCK THIS GUN.", s.insufficientCoinsStatement.text);
        Assert.True(s.insufficientCash.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Gun1"));
        Assert.Equal(45000, PlayerPrefs.GetInt("CurrentCash"));
        Run("click OnClickInsufficientOK");
        Assert.False(s.insufficientCash.activeSelf);
        Assert.True(s.Guns.activeSelf);
    }

    [Fact]
    public void SelectBackAndStoreLeaveForTheirScenes()
    {
        Load("0");
        Run("click OnClickBack", "wait 0.6");
        Assert.Equal("LevelSelection", ActiveScene);

        // Opening the store saves ObjectSelection as the scene the store's back button returns to.
        Run("load ObjectSelection", "click OnClickStore", "wait 0.6");
        Assert.Equal("ObjectSelection", PlayerPrefs.GetString("SceneName"));
        Assert.Equal("Store", ActiveScene);

        // Select passes through a loading screen whose bar has started to fill before GamePlay
        // opens.
        Run("load ObjectSelection", "click OnClickSelect", "wait 0.02");
        ObjectSelection s = Find<ObjectSelection>();
        Assert.True(s.loadingScreen.activeSelf);
        Assert.True(s.loadingBar.fillAmount > 0);
        Run("wait 0.1");
        Assert.Equal("GamePlay", ActiveScene);
    }
}
