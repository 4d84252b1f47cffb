/*
 * Runs one sniper mission scene from briefing to exit. Start clears the shared GameConstantLocal
 * flags, shows the chosen gun and calls Level, which loads the mission's timer, target count and
 * bullet allowance, writes the briefing and freezes time. OnClickOK unfreezes time, puts the
 * player at the level's spawn child and turns on the level's content. From then on Update checks
 * GameConstantLocal each frame for a timeout, a cleared target count, death, an escape or a
 * forbidden kill. The first condition it finds starts a waiter coroutine that disables the
 * controls and then fades the screen into a SceneManagerLocal scene change.
 * GameConstantLocal.isEnd gates the checks: it stays true until the briefing is dismissed and is
 * set again by whichever branch ends the mission, so each mission starts one waiter.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Looked up by name in Start. When no object named "MenuSound" exists it stays null, and the
    /// null checks in Start and OnClickMainMenu skip it.
    /// </summary>
    GameObject menuSound;
    public AudioSource buttonClick, bgSound;
    /// <summary>
    /// Its children are the gun models, indexed by the GunSelected pref. Start activates only that
    /// child, so the child order has to match the cases in GunPropertiesUpdating.
    /// </summary>
    public GameObject activeGun;
    /// <summary>
    /// hitPoints is read every frame in Update for the health bar, for the death check and as a
    /// condition of the success check.
    /// </summary>
    public FPSPlayer playerScript;
    public GameObject player;
    /// <summary>
    /// Holds one spawn child per level, in level order. gameplayManager reads child SelectedLevel -
    /// 1 for the player's position and rotation.
    /// </summary>
    public GameObject positionManager;
    /// <summary>
    /// Holds one content child per level, in the same order as positionManager's children. Only the
    /// selected level's child is activated.
    /// </summary>
    public GameObject levelManager;
    /// <summary>
    /// Both waiter coroutines disable this after their first delay, which takes away the in-mission
    /// controls before the scene changes.
    /// </summary>
    public GameObject control;
    /// <summary>
    /// killsText shows kills against the target, in the form "kills/target". headshotText shows the
    /// running headshot count; updateKills writes both.
    /// </summary>
    public Text killsText, headshotText;
    /// <summary>
    /// The level's kill target, copied from killsCount when the briefing is set up.
    /// GameConstantLocal.kills holds the running total.
    /// </summary>
    int targetKills, headshots;
    /// <summary>
    /// Level overwrites its ammo fields and GunPropertiesUpdating its fireRate and zoomFOV. Update
    /// reads bulletsLeft each frame for the counter and for the unlimited-bullets button.
    /// </summary>
    public WeaponBehavior sniperScript;
    /// <summary>
    /// Shown by setMissionText together with a time freeze, and hidden again by OnClickOK.
    /// </summary>
    public GameObject missionScreen;
    public GameObject pauseScreen;
    public Text missionNo, missionDetail;
    public Text testingText;
    /// <summary>
    /// Set once in Start from the CurrentCash pref; nothing here updates it during the mission.
    /// </summary>
    public Text currentCash;
    public Image lifeImage;
    public Text remaningBullets;
    /// <summary>
    /// Update shows this only when ammo is limited and bulletsLeft has reached 0 or below, and
    /// hides it otherwise.
    /// </summary>
    public GameObject unlimitedBulletsButton;
    public Slider sensitivitySlider;

    [Header("ScreenFade")]
    public Image screenFade;
    /// <summary>
    /// Alpha moves by Time.deltaTime times this speed each frame. At 1, a fade-out takes about one
    /// second; fade-ins are called with twice this speed.
    /// </summary>
    public float fadeSpeed = 1f;
    public bool fadeOnStart = true;
    public bool fadeOnExit = true;

    [Header("Loading UI")]
    public GameObject loadingScreen;
    public Image loadingBar;
    /// <summary>
    /// The load started by LoadLiveScene, polled each frame to drive loadingBar.
    /// </summary>
    AsyncOperation async;
    /// <summary>
    /// Found in Start and used for every scene change, both on the fade path and on the restart
    /// path.
    /// </summary>
    SceneManagerLocal SML;

    /// <summary>
    /// Staging values filled by GunPropertiesUpdating and then copied onto sniperScript.
    /// </summary>
    float fireRate, zoom;

    // Use this for initialization
    void Start ()
    {
        
        // Found before Level runs, because the later fade and load routines send every scene
        // change through it.
        SML = FindObjectOfType<SceneManagerLocal>();
        menuSound = GameObject.Find("MenuSound");
        if (menuSound)
        {
            // Paused rather than stopped, so OnClickMainMenu can resume the same source on the way
            // out.
            menuSound.GetComponent<AudioSource>().Pause();
        }
        // Clears flags that a previous mission left in GameConstantLocal before Level sets this
        // mission's values. This has to come before Level, because Level turns bulletFired back on
        // for levels 5, 10, 15 and so on up to 35, and resetting it afterwards would undo that.
        GameConstantLocal.timesUp = false;
        // isEnd starts true, so Update runs none of its checks while the briefing is up. OnClickOK
        // sets it false.
        GameConstantLocal.isEnd = true;
        GameConstantLocal.gameOver = false;
        GameConstantLocal.levelClear = false;
        GameConstantLocal.TargetEscaped = false;
        GameConstantLocal.bulletFired = false;
        GameConstantLocal.killGoodCivilian = false;
        GameConstantLocal.killerKilledCivilian = false;
        GameConstantLocal.zoomed = false;
        GameConstantLocal.youKilledAlly = false;
        GameConstantLocal.enemyKilledAlly = false;
        // PlayerPrefs.GetInt returns 0 when the key is missing, so a player with no saved cash
        // sees "x 0".
        currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");
        if (sensitivitySlider)
        {
            // Restores a saved sensitivity if one exists; otherwise the slider starts at 1.
            sensitivitySlider.value = PlayerPrefs.HasKey("Sensitivity") ? PlayerPrefs.GetFloat("Sensitivity") : 1f;
        }

        // Picks the gun child by the same GunSelected index that GunPropertiesUpdating switches
        // on. An index past the last child makes GetChild throw.
        activeGun.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(true);
        // Level ends by freezing time and showing the briefing, so Start leaves the scene frozen
        // until OnClickOK.
        Level();
    }

    // Update is called once per frame
    void Update()
    {
        // Update still runs while Time.timeScale is 0, so these checks also happen behind the
        // pause screen. A waiter started then does not go on until time resumes, because
        // WaitForSeconds uses scaled time.
        if (!GameConstantLocal.isEnd)
        {
            // 200 hit points fill the bar. For example, 150 gives 0.75 and 50 gives 0.25.
            lifeImage.fillAmount = (playerScript.hitPoints / 200f);
            // Unlimited mode shows an infinity sign and does not touch the button, so the button
            // keeps whatever state it last had.
            if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
            {
                remaningBullets.text = "x ∞";
            }
            else
            { 
                // Shows the count set by Level as it is spent. For example, level 3 starts at "x
                // 5".
                remaningBullets.text = "x " + sniperScript.bulletsLeft.ToString();
                // With limited ammo the button appears once the last bullet is spent. For example,
                // level 1 hands out 3 bullets, so the button shows after the third shot.
                if (sniperScript.bulletsLeft <= 0)
                {
                    unlimitedBulletsButton.SetActive(true);
                }
                else
                {
                    unlimitedBulletsButton.SetActive(false);
                }
            }

            // The timeout is checked before success. If timesUp is set in the same frame the
            // target count reaches zero, the mission still fails.
            if (GameConstantLocal.timesUp)
            {
                GameConstantLocal.isEnd = true;
                // Setting isEnd in the line above means later frames skip this whole block, so
                // only this one waiter is started.
                StartCoroutine(failedWaiter(1f));
            }
            else if (GameConstantLocal.timer > 0 && GameConstantLocal.killsCount == 0 && playerScript.hitPoints > 0)
            {
                // Success needs killsCount to read zero while time remains (timer above 0) and
                // health is above 0. Level sets killsCount to the mission's target count, so it
                // has to be counted down during play for this branch to fire.
                GameConstantLocal.isEnd = true;
                // levelClear marks the win. Both outcomes then go through the same LoadNextScene
                // call.
                GameConstantLocal.levelClear = true;
                // A delay of 1.5 gives 3 seconds from the last target to the scene change, against
                // 2 seconds for every failure branch.
                StartCoroutine(successfulWaiter(1.5f));
            }
            // This chain is checked only when the timer and kill chain above ended nothing, so a
            // mission starts one waiter. Health is checked first within it, and a dead player
            // does not clear the level.
            else if (playerScript.hitPoints <= 0)
            {
                GameConstantLocal.isEnd = true;
                // gameOver is set only when the player dies. A timeout, an escape or a forbidden
                // kill ends the mission with both gameOver and levelClear still false, as Start
                // left them.
                GameConstantLocal.gameOver = true;
                StartCoroutine(failedWaiter(1f));
            }
            else if (GameConstantLocal.TargetEscaped)
            {
                GameConstantLocal.isEnd = true;
                StartCoroutine(failedWaiter(1f));
            }
            else if (GameConstantLocal.killGoodCivilian || GameConstantLocal.killerKilledCivilian || GameConstantLocal.youKilledAlly || GameConstantLocal.enemyKilledAlly)
            {
                // Any one of the four kill flags fails the mission, whether the player or an enemy
                // did the killing.
                GameConstantLocal.isEnd = true;
                StartCoroutine(failedWaiter(1f));
            }
        }
    }

    /// <summary>
    /// Waits w, disables the controls, waits w again and then calls successful, so the 1.5 passed
    /// by Update gives 3 seconds in total.
    /// </summary>
    IEnumerator successfulWaiter(float w)
    {
        yield return new WaitForSeconds(w);
        control.SetActive(false);
        yield return new WaitForSeconds(w);
        // Runs even if the player presses nothing, so the scene change does not depend on any
        // button.
        successful();
    }
    /// <summary>
    /// The same two-step delay as successfulWaiter, ending in failed. With the 1 second passed by
    /// Update, the hand-off takes 2 seconds.
    /// </summary>
    IEnumerator failedWaiter(float w)
    {
        yield return new WaitForSeconds(w);
        control.SetActive(false);
        yield return new WaitForSeconds(w);
        failed();
    }

    /// <summary>
    /// Unlocks a level only when the stored Level equals SelectedLevel - 1. With Level 4, clearing
    /// SelectedLevel 5 stores 5, while clearing level 3 again leaves it at 4.
    /// </summary>
    public void successful()
    {
        if (PlayerPrefs.GetInt("Level") == (GameConstantLocal.SelectedLevel -1))
        {
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
        }
        // Both outcomes load the next build index. ScreenFadeIn maps that index to a
        // SceneManagerLocal call.
        LoadNextScene();
    }

    public void failed()
    {
        // Uses the same transition as successful. The flags set in Update are what tell the two
        // outcomes apart.
        LoadNextScene();
    }

    /// <summary>
    /// Shows kills against the target copied in setMissionText. For example, 2 kills on a 3-target
    /// level shows "2/3".
    /// </summary>
    public void updateKills()
    {
        killsText.text = GameConstantLocal.kills + "/" + targetKills;
        headshotText.text = GameConstantLocal.headshots.ToString();
    }

    public void SetSensitivityFromSlider()
    {
        // Saves the slider value right away, so the next mission's Start restores it.
        PlayerPrefs.SetFloat("Sensitivity", sensitivitySlider.value);
    }
    public void OnClickOK()
    {
        // Undoes the freeze set by setMissionText before anything else starts.
        Time.timeScale = 1;
        buttonClick.Play();
        missionScreen.SetActive(false);
        bgSound.Play();
        // From here on, Update's end checks run every frame.
        GameConstantLocal.isEnd = false;
        // The player and the level's content are placed and activated only now, after the briefing
        // is dismissed.
        gameplayManager();
        if (screenFade)
        {
            // ScreenFadeOut does nothing unless the image is fully transparent at this point.
            StartCoroutine(ScreenFadeOut(fadeSpeed));
        }
    }

    public void OnClickPause()
    {
        buttonClick.Play();
        bgSound.Stop();
        pauseScreen.SetActive(true);
        // Freezing time stops Time.deltaTime-based motion and WaitForSeconds, but Update keeps
        // being called.
        Time.timeScale = 0;
    }

    public void OnClickResume()
    {
        // Restores the time scale that OnClickPause set to 0.
        Time.timeScale = 1;
        buttonClick.Play();
        bgSound.Play();
        pauseScreen.SetActive(false);
    }

    public void OnClickRestart()
    {
        // Time.timeScale is global and lasts across scene loads. It is set back to 1 here so that
        // a pause does not carry over into the reloaded scene.
        Time.timeScale = 1;
        loadingScreen.SetActive(true);
        buttonClick.Play();
        // Restart skips the fade and goes straight to the async reload with its loading bar.
        LoadCurrentScene();
    }

    public void OnClickMainMenu()
    {
        // ScreenFadeIn moves alpha by Time.deltaTime, which is 0 while paused. Without this reset,
        // the fade would never finish.
        Time.timeScale = 1;
        buttonClick.Play();
        if (menuSound)
        {
            // Resumes the menu music that Start paused.
            menuSound.GetComponent<AudioSource>().Play();
        }
        if (screenFade)
        { 
          // Passes scene 1, which ScreenFadeIn routes to GamePlay2MainMenu when the active scene's
          // build index is 1 or more. With no screenFade assigned, this button only plays sounds.
          StartCoroutine(ScreenFadeIn(fadeSpeed * 2,true, 1));
        }
   }

    public void gameplayManager()
    {
        // Level 1 uses child 0. Both parents need at least SelectedLevel children in level order,
        // or GetChild throws.
        player.transform.position = positionManager.transform.GetChild(GameConstantLocal.SelectedLevel - 1).transform.position;
        player.transform.rotation = positionManager.transform.GetChild(GameConstantLocal.SelectedLevel - 1).transform.rotation;
        // The player is moved before being activated, so it appears directly at the spawn point.
        player.SetActive(true);
        levelManager.transform.GetChild(GameConstantLocal.SelectedLevel - 1).gameObject.SetActive(true);
    }

    public void setMissionText()
    {
        // The counters are reset here, just before the label is first drawn, so the briefing shows
        // "0/target".
        GameConstantLocal.kills = 0;
        GameConstantLocal.headshots = 0;
        targetKills = GameConstantLocal.killsCount;
        updateKills();
        // For example, SelectedLevel 7 gives "LEVEL 7".
        missionNo.text = "LEVEL " + GameConstantLocal.SelectedLevel;
        missionScreen.SetActive(true);
        // Time stays frozen under the briefing until OnClickOK resumes it.
        Time.timeScale = 0;
    }

    public void Level()
    {
        // Each case sets three values: timer, killsCount (the target count) and BuletsGiven. The
        // limited-mode briefing states the time in fixed words, so changing a timer here also
        // means changing its string. A SelectedLevel outside 1 to 35 matches no case and leaves
        // the three values and missionDetail as they were.
        switch (GameConstantLocal.SelectedLevel)
        {
            case 1:
                GameConstantLocal.timer       = 60;
                GameConstantLocal.killsCount  = 1;
                GameConstantLocal.BuletsGiven = 3;
                // The unlimited-mode briefing leaves out the bullets-and-time reminder. Otherwise
                // the two strings begin the same way.
                if (PlayerPrefs.GetInt("UnLimitedBullets")==1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agent. Look for a pointing Arrow to locate the Agent.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agent. Look for a pointing Arrow to locate the Agent. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 2:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 2;
                GameConstantLocal.BuletsGiven = 4;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback.";
                }
                else
                { 
                     missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 3:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 3;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 4:
                // From level 4 on, timers vary between 45 and 70 seconds, and each value is
                // written out again in the limited-mode string below.
                GameConstantLocal.timer = 45;
                GameConstantLocal.killsCount = 1;
                GameConstantLocal.BuletsGiven = 4;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Save the civilian from the agent running behind him.";
                }
                else
                {
                    missionDetail.text = "Save the civilian from the agent running behind him. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 45 seconds to complele the mission.";
                }
                break;

            case 5:
                // Level 5 and every fifth level after it start with bulletFired already true.
                // Start cleared it, so every other level begins with it false.
                GameConstantLocal.bulletFired = true;
                GameConstantLocal.timer = 45;
                GameConstantLocal.killsCount = 2;
                GameConstantLocal.BuletsGiven = 4;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 45 seconds to complele the mission.";
                }
                break;

            case 6:
                GameConstantLocal.timer = 45;
                GameConstantLocal.killsCount = 2;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 45 seconds to complele the mission.";
                }
                break;

            case 7:
                GameConstantLocal.timer = 45;
                GameConstantLocal.killsCount = 3;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 45 seconds to complele the mission.";
                }
                break;

            case 8:
                GameConstantLocal.timer = 50;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 7;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 50 seconds to complele the mission.";
                }
                break;

            case 9:
                GameConstantLocal.timer = 50;
                GameConstantLocal.killsCount = 2;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Save the civilians from the agents running behind them.";
                }
                else
                {
                    missionDetail.text = "Save the civilians from the agents running behind them. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 50 seconds to complele the mission.";
                }
                break;

            case 10:
                GameConstantLocal.bulletFired = true;
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 3;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 11:
                GameConstantLocal.timer = 50;
                GameConstantLocal.killsCount = 3;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 50 seconds to complele the mission.";
                }
                break;

            case 12:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 3;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 13:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 14:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 2;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Save the civilians from the agents running behind them.";
                }
                else
                {
                    missionDetail.text = "Save the civilians from the agents running behind them. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 15:
                GameConstantLocal.bulletFired = true;
                GameConstantLocal.timer = 55;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 55 seconds to complele the mission.";
                }
                break;

            case 16:
                GameConstantLocal.timer = 65;
                GameConstantLocal.killsCount = 3;
                GameConstantLocal.BuletsGiven = 4;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 65 seconds to complele the mission.";
                }
                break;

            case 17:
                GameConstantLocal.timer = 70;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 70 seconds to complele the mission.";
                }
                break;

            case 18:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 19:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 3;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Save the civilians from the agents running behind them.";
                }
                else
                {
                    missionDetail.text = "Save the civilians from the agents running behind them. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 20:
                GameConstantLocal.bulletFired = true;
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 21:
                GameConstantLocal.timer = 65;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 65 seconds to complele the mission.";
                }
                break;

            case 22:
                GameConstantLocal.timer = 70;
                GameConstantLocal.killsCount = 5;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 70 seconds to complele the mission.";
                }
                break;

            case 23:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 5;
                GameConstantLocal.BuletsGiven = 7;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 24:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 3;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Save the civilians from the agents running behind them.";
                }
                else
                {
                    missionDetail.text = "Save the civilians from the agents running behind them. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 25:
                GameConstantLocal.bulletFired = true;
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 5;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 26:
                GameConstantLocal.timer = 65;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 65 seconds to complele the mission.";
                }
                break;

            case 27:
                GameConstantLocal.timer = 70;
                GameConstantLocal.killsCount = 6;
                GameConstantLocal.BuletsGiven = 7;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 70 seconds to complele the mission.";
                }
                break;

            case 28:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 7;
                GameConstantLocal.BuletsGiven = 8;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 29:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 4;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Save the civilians from the agents running behind them.";
                }
                else
                {
                    missionDetail.text = "Save the civilians from the agents running behind them. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 30:
                GameConstantLocal.bulletFired = true;
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 5;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 31:
                GameConstantLocal.timer = 65;
                GameConstantLocal.killsCount = 5;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Secret Agents. Look for a pointing Arrow to locate the Agent. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 65 seconds to complele the mission.";
                }
                break;

            case 32:
                GameConstantLocal.timer = 70;
                GameConstantLocal.killsCount = 6;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Police Officers on the Roof Top. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 70 seconds to complele the mission.";
                }
                break;

            case 33:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 6;
                GameConstantLocal.BuletsGiven = 6;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Save yourself from the fireback. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 34:
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 5;
                GameConstantLocal.BuletsGiven = 5;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Save the civilians from the agents running behind them.";
                }
                else
                {
                    missionDetail.text = "Save the civilians from the agents running behind them. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;

            case 35:
                GameConstantLocal.bulletFired = true;
                GameConstantLocal.timer = 60;
                GameConstantLocal.killsCount = 7;
                GameConstantLocal.BuletsGiven = 7;
                if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die.";
                }
                else
                {
                    missionDetail.text = "Kill the " + GameConstantLocal.killsCount + " Military Officers at the Checkpost. Also make sure that your team members don’t die. Remember you have " + GameConstantLocal.BuletsGiven + " bullets and 1 minute to complele the mission.";
                }
                break;
        } 

        // This must run after the switch. setMissionText copies the new killsCount into targetKills
        // for the "x/target" label.
        setMissionText();
        // Unlimited mode fills every ammo field with 9999, and Update's counter shows an infinity
        // sign in its place.
        if (PlayerPrefs.GetInt("UnLimitedBullets") == 1)
        {
            sniperScript.ammo = 9999;
            sniperScript.bulletsLeft = 9999;
            sniperScript.bulletsPerClip = 9999;
            sniperScript.bulletsReloaded = 9999;
            sniperScript.maxAmmo = 9999;
        }
        else
        {
            // Limited mode puts the whole allowance in bulletsLeft and nothing in reserve (ammo
            // and maxAmmo are 0). For example, level 8 starts with 7 bullets. bulletsPerClip and
            // bulletsReloaded are 9999 in both modes.
            sniperScript.ammo = 0;
            sniperScript.bulletsLeft = GameConstantLocal.BuletsGiven;
            sniperScript.bulletsPerClip = 9999;
            sniperScript.bulletsReloaded = 9999;
            sniperScript.maxAmmo = 0;
        }
        // Runs last, so fireRate and zoomFOV are set after the ammo fields, from the same
        // GunSelected index that Start used to pick the visible gun.
        GunPropertiesUpdating();
    }
    /// <summary>
    /// Maps gun indexes 0 to 5 to a fireRate and a zoomFOV that both fall as the index rises, from
    /// 1.0 and 7.0 at index 0 to 0.2 and 3.5 at index 5. Any other index matches no case, so both
    /// fields keep their earlier values (0 on the first call), and those values are still written
    /// to sniperScript.
    /// </summary>
    public void GunPropertiesUpdating()
    {
        switch (PlayerPrefs.GetInt("GunSelected"))
        {
            case 0:
                fireRate = 1.0f;
                zoom = 7.0f;
                break;
            case 1:
                fireRate = 0.9f;
                zoom = 6.5f;
                break;
            case 2:
                fireRate = 0.7f;
                zoom = 6.0f;
                break;
            case 3:
                fireRate = 0.5f;
                zoom = 5.0f;
                break;
            case 4:
                fireRate = 0.3f;
                zoom = 4.0f;
                break;
            case 5:
                fireRate = 0.2f;
                zoom = 3.5f;
                break;
        }
        sniperScript.fireRate = fireRate;
        sniperScript.zoomFOV = zoom;
    }

    public void LoadNextScene()
    {
        // Without screenFade no load happens, because the scene change is started at the end of
        // the fade.
        if (screenFade)
        {
            // The next build index is always greater than the active one, so ScreenFadeIn sends
            // this to GamePlay2GameOver.
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, SceneManager.GetActiveScene().buildIndex + 1));
        }
    }

    public void LoadPreviousScene()
    {
        if (screenFade)
        {
            // A lower index reaches ScreenFadeIn's other branches: 6 goes to XXX2Store and
            // anything else goes to GamePlay2MainMenu.
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, SceneManager.GetActiveScene().buildIndex - 1));
        }
    }

    public void LoadCurrentScene()
    {
        // Restart reloads through SceneManagerLocal's async call instead of the fade path, so it
        // works even when screenFade is unassigned.
        StartCoroutine(LoadLiveScene(SceneManager.GetActiveScene().buildIndex));
    }
    IEnumerator LoadLiveScene(int scene)
    {

        loadingScreen.SetActive(true);
        // The loop below runs once per frame until the operation reports done, copying its
        // progress (0 to 1) into the bar when one is assigned.
        async = SML.GamePlay2GamePlayAsync();
        while (!async.isDone)
        {
            if (loadingBar)
            {
                loadingBar.fillAmount = async.progress;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Raises alpha from 0 by Time.deltaTime * speed per frame, so at speed 2 the fade lasts about
    /// half a second. The check comes after the yield, so the fully opaque frame is drawn before
    /// the scene call. When loadScene is false, the app quits instead of loading.
    /// </summary>
    public IEnumerator ScreenFadeIn(float speed, bool loadScene, int scene)
    {
        Color col = screenFade.color;

        col.a = 0f;
        screenFade.color = col;

        while (col.a < 1f)
        {
            col.a += Time.deltaTime * speed;
            screenFade.color = col;

            yield return null;

            if (col.a >= 1f)
            {
                if (loadScene)
                {
                    // The target index only picks a route. Above the active index goes to
                    // GamePlay2GameOver, exactly 6 goes to XXX2Store, and anything else, including
                    // the 1 from OnClickMainMenu, goes to GamePlay2MainMenu. Because of this
                    // order, a 6 above the active index takes the first branch.
                    if (scene > SceneManager.GetActiveScene().buildIndex)
                    {
                        SML.GamePlay2GameOver();
                    }
                    else if (scene == 6)
                    {
                        SML.XXX2Store();
                    }
                    else
                    { 
                      SML.GamePlay2MainMenu();
                    }
                }
                else
                {
                    // Reached only when loadScene is false. No caller here passes false, since all
                    // of them pass true.
                    Application.Quit();
                }

            }
        }
    }

    /// <summary>
    /// Runs only if the image is fully transparent; otherwise it exits at once. When it runs, it
    /// snaps alpha to 1 and lowers it by Time.deltaTime * speed per frame. At speed 1 that takes
    /// about one second and ends at or just below 0.
    /// </summary>
    public IEnumerator ScreenFadeOut(float speed)
    {
        Color col = screenFade.color;
        if (col.a > 0)
        {
            yield break;
        }
        col.a = 1;
        screenFade.color = col;

        while (col.a > 0)
        {
            col.a -= Time.deltaTime * speed;
            screenFade.color = col;

            yield return null;
        }
    }
}
