/*
 * Drives the GamePlay scene through the host's commands and checks the briefing, weapon setup,
 * HUD, countdown, pause menu, enemy alerts and how wins and losses end a level. Each test saves
 * values with "set", loads a level through LoadLevel, dismisses the briefing with "click
 * OnClickOK", then advances time with "wait" before reading the scene or the printed log.
 * Asserting before and after a wait pins down when a delayed scene change happens.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : GameTest
{
    [Fact]
    public void BriefingShowsTheLevelsGoalAndArmsTheChosenRifle()
    {
        // Rifle 2 and 500 coins are saved before loading, so the briefing must arm that rifle's
        // model with its fire rate and zoom, show "x 500" and keep time frozen at scale 0.
        Run("set PlayerPrefs.GunSelected 2", "set PlayerPrefs.CurrentCash 500");
        GamePlay g = LoadLevel(3);

        Assert.Equal("Kill the 3 Military Officers at the Checkpost. Save yourself from the fireback. Remember you have 5 bullets and 1 minute to complele the mission.", g.missionDetail.text);
        Assert.Equal("LEVEL 3", g.missionNo.text);
        Assert.Equal("0/3", g.killsText.text);
        Assert.True(g.missionScreen.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(5, g.sniperScript.bulletsLeft);
        Assert.Equal(0.7f, g.sniperScript.fireRate);
        Assert.Equal(6f, g.sniperScript.zoomFOV);
        Assert.Equal("x 500", g.currentCash.text);
        Assert.True(g.activeGun.transform.GetChild(2).gameObject.activeSelf);
        Assert.False(GameObject.Find("MenuSound").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void EveryBriefingStatesTheLevelsBulletsAndTime()
    {
        for (int n = 1; n <= 35; n++)
        {
            GamePlay g = LoadLevel(n);
            // The timer is read after loading: exactly 60 is stated as "1 minute", and any other
            // value is stated as its number of seconds.
            float time = GameConstantLocal.timer;
            string stated = time == 60 ? "1 minute" : time + " seconds";
            Assert.EndsWith("Remember you have " + g.sniperScript.bulletsLeft + " bullets and " + stated + " to complele the mission.", g.missionDetail.text);
            // Team-member levels start with the shot already fired.
            Assert.Equal(n % 5 == 0, GameConstantLocal.bulletFired);
        }
    }

    [Fact]
    public void AWonMissionAdvancesTheSavedLevelAndEndsInGameOver()
    {
        Run("set PlayerPrefs.Level 2");
        GamePlay g = LoadLevel(3);
        // After OK, time runs again, and for level 3 the player stands at spawn child 2 and level
        // child 2 is active.
        Run("click OnClickOK", "wait 0.1");

        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(g.positionManager.transform.GetChild(2).position, g.player.transform.position);
        Assert.True(g.levelManager.transform.GetChild(2).gameObject.activeSelf);
        // updateKills refreshes the HUD from the values just set: 150 hit points must show as a
        // 0.75 life fill, and one kill of three as "1/3".
        Run("set FPSPlayer.hitPoints 150", "set GameConstantLocal.kills 1", "set GameConstantLocal.headshots 1", "click updateKills", "wait 0.1");
        Assert.Equal(0.75f, g.lifeImage.fillAmount);
        Assert.Equal("x 5", g.remaningBullets.text);
        Assert.False(g.unlimitedBulletsButton.activeSelf);
        Assert.Equal("1/3", g.killsText.text);
        Assert.Equal("1", g.headshotText.text);

        // Zeroing killsCount wins the mission. The scene is still GamePlay after 2.9 seconds and
        // GameOver by 3.6, and the saved level rises from 2 to 3.
        Run("set GameConstantLocal.killsCount 0", "wait 2.9");
        Assert.Equal("GamePlay", ActiveScene);
        Run("wait 0.7");
        Assert.Equal("GameOver", ActiveScene);
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void CountdownShowsMinutesAndSecondsTurnsRedAndRunsOutOnce()
    {
        LoadLevel(1);
        Text text = Find<Timer>().timeText;
        // 75.42 seconds shows as "01:15", and one second later as "01:14".
        Run("click OnClickOK", "set GameConstantLocal.timer 75.42", "wait 0.02");
        Assert.Equal("01:15", text.text);
        Run("wait 1");
        Assert.Equal("01:14", text.text);
        Assert.Equal(Color.white, text.color);
        Assert.False(text.GetComponent<Animator>().enabled);

        // 10.5 minus 0.6 is 9.9, which shows as "00:09", so fractions are cut rather than rounded.
        // At this point the text is red and animated, where at 74 seconds it was white and still.
        Run("set GameConstantLocal.timer 10.5", "wait 0.6");
        Assert.Equal("00:09", text.text);
        Assert.Equal(Color.red, text.color);
        Assert.True(text.GetComponent<Animator>().enabled);

        // Ten more seconds of frames run the clock out, but "Times Up" must be printed only once.
        Run("wait 10");
        Assert.True(GameConstantLocal.timesUp);
        Assert.Single(Regex.Matches(output.ToString(), "Times Up"));
    }

    [Fact]
    public void PauseResumeRestartAndMainMenuButtons()
    {
        GamePlay g = LoadLevel(2);
        Run("click OnClickOK", "click OnClickPause");
        Assert.True(g.pauseScreen.activeSelf);
        Assert.False(g.bgSound.isPlaying);
        Assert.Equal(0f, Time.timeScale);

        Run("click OnClickResume");
        Assert.False(g.pauseScreen.activeSelf);
        Assert.True(g.bgSound.isPlaying);
        Assert.Equal(1f, Time.timeScale);

        // Shortly after restart, a loading screen with a partly filled bar is up. Within 0.1
        // seconds a new GamePlay instance for the same level replaces the old one.
        Run("click OnClickRestart", "wait 0.02");
        Assert.True(g.loadingScreen.activeSelf);
        Assert.True(g.loadingBar.fillAmount > 0);
        Run("wait 0.1");
        GamePlay reloaded = Find<GamePlay>();
        Assert.NotSame(g, reloaded);
        Assert.Equal("LEVEL 2", reloaded.missionNo.text);

        // The menu music starts on the click, but the scene only becomes MainMenu within 0.6
        // seconds.
        Run("click OnClickMainMenu");
        Assert.True(GameObject.Find("MenuSound").GetComponent<AudioSource>().isPlaying);
        Run("wait 0.6");
        Assert.Equal("MainMenu", ActiveScene);

        // A level entered without the menu music still returns to the menu.
        GameObject.Find("MenuSound").SetActive(false);
        LoadLevel(2);
        Run("click OnClickMainMenu", "wait 0.6");
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void PreviousSceneFromGamePlayIsTheStore()
    {
        LoadLevel(1);
        Run("click OnClickOK", "click LoadPreviousScene", "wait 0.6");
        Assert.Equal("Store", ActiveScene);
    }

    [Fact]
    public void SensitivityIsSavedAndShownOnTheNextLoad()
    {
        GamePlay g = LoadLevel(1);
        Assert.Equal(1f, g.sensitivitySlider.value);
        // The slider value is stored only by the SetSensitivityFromSlider click, and prefs are
        // cleared only between tests, so the reload shows 0.4.
        Run("set Slider.value 0.4", "click SetSensitivityFromSlider");
        g = LoadLevel(1);
        Assert.Equal(0.4f, g.sensitivitySlider.value);
    }

    [Fact]
    public void TheFirstShotAlertsLivingEnemiesAndMakesLivingCiviliansRunOnce()
    {
        GamePlay g = LoadLevel(1);
        Run("click OnClickOK", "wait 0.1");
        Transform enemies = g.levelManager.transform.GetChild(0).GetChild(0);
        Transform civilians = g.levelManager.transform.GetChild(0).GetChild(1);
        // The child at index 1 of each group is the one logged as "Enemy 2" or "Civilian 2", so
        // its absence from the log shows that dead characters are skipped.
        enemies.GetChild(1).GetComponent<CharacterDamage>().isDead = true;
        civilians.GetChild(1).GetComponent<CivilianAI>().isDead = true;
        Assert.DoesNotContain("alerted", output.ToString());

        // A full second after the first shot there must still be just one alert per living enemy
        // and one run per living civilian, and the living civilian at index 0 must have moved
        // along z.
        Run("set GameConstantLocal.bulletFired true", "wait 1");
        string log = output.ToString();
        Assert.Single(Regex.Matches(log, "Enemy 1 is alerted"));
        Assert.DoesNotContain("Enemy 2", log);
        Assert.Single(Regex.Matches(log, "Civilian 1 runs"));
        Assert.DoesNotContain("Civilian 2", log);
        Assert.True(civilians.GetChild(0).position.z > 0);
    }

    [Fact]
    public void TeamMemberLevelsStartAlerted()
    {
        LoadLevel(5);
        Run("click OnClickOK", "wait 0.1");
        Assert.Contains("Enemy 1 is alerted", output.ToString());
    }

    [Theory]
    [InlineData("FPSPlayer.hitPoints 0")]
    [InlineData("GameConstantLocal.timer 0.01")]
    [InlineData("GameConstantLocal.TargetEscaped true")]
    [InlineData("GameConstantLocal.killGoodCivilian true")]
    [InlineData("GameConstantLocal.youKilledAlly true")]
    public void EveryLossKeepsTheSavedLevelAndEndsInGameOver(string loss)
    {
        Run("set PlayerPrefs.Level 2");
        LoadLevel(3);
        // In every loss case the scene is still GamePlay after 1.9 seconds and GameOver by 2.6,
        // and the saved level stays at 2.
        Run("click OnClickOK", "set " + loss, "wait 1.9");
        Assert.Equal("GamePlay", ActiveScene);
        Run("wait 0.7");
        Assert.Equal("GameOver", ActiveScene);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void WinningAnOlderLevelLeavesTheSavedLevel()
    {
        // Winning level 2 while level 4 is saved leaves 4 in place, so the save only rises past
        // its current value.
        Run("set PlayerPrefs.Level 4");
        LoadLevel(2);
        Run("click OnClickOK", "set GameConstantLocal.killsCount 0", "wait 3.6");
        Assert.Equal("GameOver", ActiveScene);
        Assert.Equal(4, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void UnlimitedModeGivesEndlessBulletsAndAShortBriefing()
    {
        // In unlimited mode the briefing drops its bullets-and-time sentence and the rifle gets
        // 9999 bullets and maximum ammo.
        Run("set PlayerPrefs.UnLimitedBullets 1");
        GamePlay g = LoadLevel(2);
        Assert.Equal("Kill the 2 Police Officers on the Roof Top. Save yourself from the fireback.", g.missionDetail.text);
        Assert.Equal(9999, g.sniperScript.bulletsLeft);
        Assert.Equal(9999, g.sniperScript.maxAmmo);

        // Even at zero bullets the counter shows infinity and the offer stays hidden, unlike
        // limited mode below.
        Run("click OnClickOK", "set WeaponBehavior.bulletsLeft 0", "wait 0.1");
        Assert.Equal("x ∞", g.remaningBullets.text);
        Assert.False(g.unlimitedBulletsButton.activeSelf);
    }

    [Fact]
    public void UnlimitedOfferShowsOnceLimitedBulletsRunOut()
    {
        GamePlay g = LoadLevel(2);
        Run("click OnClickOK", "set WeaponBehavior.bulletsLeft 0", "wait 0.1");
        Assert.Equal("x 0", g.remaningBullets.text);
        Assert.True(g.unlimitedBulletsButton.activeSelf);
    }
}
