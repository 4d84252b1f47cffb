/*
 * Runs a gun-selection menu that pages through six gun models, shows each one's price and stat
 * bars, and lets the player buy locked guns with coins stored in PlayerPrefs. The shared
 * PlayerPrefs key "GunSelected" holds the current index, and the per-gun keys "Gun0" to "Gun5"
 * hold ownership, where 0 means locked. Next, Previous and Start all read these keys to choose
 * between the buy and select buttons. gunPriceUpdating fills the price and stat fields that
 * OnClickBuyYes and PropertiesDisplay then read. Leaving the screen goes through a screen fade or
 * an async load, both handled by the SceneManagerLocal found at Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ObjectSelection : MonoBehaviour
{
    public AudioSource buttonClick;

    public GameObject prevButton;
    public GameObject nextButton;
    public GameObject Guns;
    public GameObject confirmationScreen;
    public GameObject insufficientCash;
    public GameObject selectButton;
    public GameObject buyButton;
    public GameObject lockImage;
    public GameObject priceDetail;
    public Text currentCash;
    public Text gunPrice;
    public Text insufficientCoinsStatement;
    /// <summary>
    /// Price of the gun currently shown, written only by gunPriceUpdating and charged by
    /// OnClickBuyYes.
    /// </summary>
    int gunPriceInt;
    public GameObject properties;

    /// <summary>
    /// Stat values in the 0 to 1 range, set per gun and used directly as Image fill amounts.
    /// </summary>
    float fireRate;
    float zoom;
    float stability;

    public Text sniperName;

    [Header("ScreenFade")]
    public Image screenFade;
    public float fadeSpeed = 1f;
    public bool fadeOnStart = true;
    public bool fadeOnExit = true;

    [Header("Loading UI")]
    public GameObject loadingScreen;

    public Image loadingBar;
    /// <summary>
    /// Handle to the async gameplay load, polled each frame for the loading bar.
    /// </summary>
    private AsyncOperation async;

    /// <summary>
    /// Found once in Start; LoadLiveScene and ScreenFadeIn call it, so the scene must contain one.
    /// </summary>
    private SceneManagerLocal SML;

    void Start()
    {
        SML = FindObjectOfType<SceneManagerLocal>();

        if (screenFade)
        {
            StartCoroutine(ScreenFadeOut(fadeSpeed));
        }

        // Shows the Guns child whose sibling index equals the saved selection, so the child order
        // must match the price table's case numbers.
        Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(true);

        currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");

        // Marks the first gun as owned on every visit, so index 0 never shows the buy button.
        PlayerPrefs.SetInt("Gun0", 1);

        // A stored 0 means locked: show the buy button, lock icon and price; otherwise show only
        // the select button.
        if (PlayerPrefs.GetInt("Gun" + PlayerPrefs.GetInt("GunSelected")) == 0)
        {
            buyButton.SetActive(true);
            selectButton.SetActive(false);
            lockImage.SetActive(true);
            gunPriceUpdating();
            priceDetail.SetActive(true);
        }
        else
        {
            buyButton.SetActive(false);
            selectButton.SetActive(true);
            lockImage.SetActive(false);
            priceDetail.SetActive(false);
        }

        gunPriceUpdating();
    }

    public void OnClickStore()
    {
        buttonClick.Play();
        PlayerPrefs.SetString("SceneName",SceneManager.GetActiveScene().name);
        if (screenFade)
        {
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, 6));
        }
    }

    public void OnClickBuy()
    {
        buttonClick.Play();
        confirmationScreen.SetActive(true);
        // Hides the gun models while the confirmation dialog is open; OnClickBuyNo and a
        // successful purchase turn them back on.
        Guns.SetActive(false);
    }

    public void OnClickBuyNo()
    {
        buttonClick.Play();
        confirmationScreen.SetActive(false);
        Guns.SetActive(true);
    }

    public void OnClickBuyYes()
    {
        Debug.Log("buy yes");

        buttonClick.Play();
        confirmationScreen.SetActive(false);

        // Example: with 150000 coins and a price of 120000, the gun is unlocked and 30000 remain.
        if (PlayerPrefs.GetInt("CurrentCash") >= gunPriceInt)
        {
            PlayerPrefs.SetInt("Gun" + PlayerPrefs.GetInt("GunSelected"), 1);
            PlayerPrefs.SetInt("CurrentCash", PlayerPrefs.GetInt("CurrentCash") - gunPriceInt);
            currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");

            buyButton.SetActive(false);
            selectButton.SetActive(true);
            lockImage.SetActive(false);
            priceDetail.SetActive(false);
            Guns.SetActive(true);
        }
        
        else
        {
            // Example: with 100000 coins and a price of 200000, the message asks for 100000 more
            // coins; Guns stays hidden until OnClickInsufficientOK.
            insufficientCoinsStatement.text = "YOU NEED " + (gunPriceInt - PlayerPrefs.GetInt("CurrentCash")) + " MORE COINS TO UNLOCK THIS GUN.";
            insufficientCash.SetActive(true);
        }
    }

    public void OnClickInsufficientOK()
    {
        buttonClick.Play();
        insufficientCash.SetActive(false);
        Guns.SetActive(true);
    }

    public void OnClickBack()
    {
        buttonClick.Play();
        LoadPreviousScene();
    }

    public void OnClickSelect()
    {
        buttonClick.Play();
        // The selected index is already saved in PlayerPrefs by Start, Next or Previous, so only
        // the load remains.
        Guns.SetActive(false);
        loadingScreen.SetActive(true);
        LoadNextScene();
    }

    public void OnClickNext()
    {
        buttonClick.Play();

        // Wraps from the last index, 5, back to 0; otherwise steps forward by one, hiding the old
        // model before showing the new one.
        if (PlayerPrefs.GetInt("GunSelected") == 5)
        {
            Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(false);
            PlayerPrefs.SetInt("GunSelected", 0);
            Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(true);
        }
        
        else
        {
            Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(false);
            PlayerPrefs.SetInt("GunSelected", PlayerPrefs.GetInt("GunSelected") + 1);
            Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(true);
        }

        // Refreshes the price and stats before the ownership check so the price panel shows the
        // new gun's values.
        gunPriceUpdating();

        if (PlayerPrefs.GetInt("Gun" + PlayerPrefs.GetInt("GunSelected")) == 0)
        {
            buyButton.SetActive(true);
            selectButton.SetActive(false);
            lockImage.SetActive(true);
            gunPriceUpdating();
            priceDetail.SetActive(true);
        }
        else
        {
            buyButton.SetActive(false);
            selectButton.SetActive(true);
            lockImage.SetActive(false);
            priceDetail.SetActive(false);
        }
    }

    public void OnClickPrevious()
    {
        buttonClick.Play();

        // Wraps from index 0 to the last index, 5; otherwise steps back by one.
        if (PlayerPrefs.GetInt("GunSelected") == 0)
        {
            Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(false);
            PlayerPrefs.SetInt("GunSelected", 5);
            Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(true);
        }

        else
        {
            Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(false);
            PlayerPrefs.SetInt("GunSelected", PlayerPrefs.GetInt("GunSelected") - 1);
            Guns.transform.GetChild(PlayerPrefs.GetInt("GunSelected")).gameObject.SetActive(true);
        }

        gunPriceUpdating();

        if (PlayerPrefs.GetInt("Gun" + PlayerPrefs.GetInt("GunSelected")) == 0)
        {
            buyButton.SetActive(true);
            selectButton.SetActive(false);
            lockImage.SetActive(true);
            gunPriceUpdating();
            priceDetail.SetActive(true);
        }
        else
        {
            buyButton.SetActive(false);
            selectButton.SetActive(true);
            lockImage.SetActive(false);
            priceDetail.SetActive(false);
        }
    }

    public void gunPriceUpdating()
    {
        // Fixed table keyed by the saved index; an index outside 0 to 5 matches no case and leaves
        // the previous values in place.
        switch (PlayerPrefs.GetInt("GunSelected"))
        {
            case 0:
            {
                gunPriceInt = 0;
                fireRate = 0.2f;
                zoom = 0.3f;
                stability = 0.2f;
                sniperName.text = "Armalite AR-50";
            }
            break;

            case 1:
            {
                gunPriceInt = 120000;
                fireRate = 0.35f;
                zoom = 0.4f;
                stability = 0.3f;
                sniperName.text = "Savage 10FP";
            }
            break;

            case 2:
            {
                gunPriceInt = 200000;
                fireRate = 0.4f;
                zoom = 0.5f;
                stability = 0.4f;
                sniperName.text = "QBU-88";
            }
            break;

            case 3:
            {
                gunPriceInt = 450000;
                fireRate = 0.5f;
                zoom = 0.6f;
                stability = 0.55f;
                sniperName.text = "AMR-2";
            }
            break;

            case 4:
            {
                gunPriceInt = 800000;
                fireRate = 0.6f;
                zoom = 0.7f;
                stability = 0.65f;
                sniperName.text = "L42A1";
            }
            break;

            case 5:
            {
                gunPriceInt = 1500000;
                fireRate = 0.9f;
                zoom = 1;
                stability = 0.8f;
                sniperName.text = "SC-76 Thunderbolt";
            }
            break;
        }

        gunPrice.text = gunPriceInt.ToString();

        PropertiesDisplay();
    }

    public void PropertiesDisplay()
    {
        // Each properties child's second child must hold an Image; children 0, 1 and 2 show
        // stability, fire rate and zoom.
        properties.transform.GetChild(0).transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = stability;
        properties.transform.GetChild(1).transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = fireRate;
        properties.transform.GetChild(2).transform.GetChild(1).gameObject.GetComponent<Image>().fillAmount = zoom;
    }

    public void LoadNextScene()
    {
        // LoadLiveScene runs the gameplay load through SML and shows its progress.
        StartCoroutine(LoadLiveScene(SceneManager.GetActiveScene().buildIndex + 1));
    }

    public void LoadPreviousScene()
    {
        if (screenFade)
        {
            // Example: with active build index 2 this passes 1, which is neither greater than 2
            // nor 6, so the fade ends in ObjectSelection2LevelSelection.
            StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, SceneManager.GetActiveScene().buildIndex - 1));
        }
    }

    IEnumerator LoadLiveScene(int scene)
    {
        loadingScreen.SetActive(true);
        async = SML.ObjectSelection2GamePlayAsync();
        // Copies the load's progress into the bar each frame until the operation reports done.
        while (!async.isDone)
        {
            if (loadingBar)
            {
                loadingBar.fillAmount = async.progress;
            }

            yield return null;
        }
    }

    public IEnumerator ScreenFadeIn(float speed, bool loadScene, int scene)
    {
        Color col = screenFade.color;
        col.a = 0f;
        screenFade.color = col;

        // Raises alpha by deltaTime times speed each frame; at speed 2 it reaches full opacity in
        // about half a second.
        while (col.a < 1)
        {
            col.a += Time.deltaTime * speed;
            screenFade.color = col;
            yield return null;

            // Checked after the yield, so the scene change runs once the fully opaque frame has
            // been drawn, and the loop then ends.
            if (col.a >= 1f)
            {
                if (loadScene)
                {
                    // The scene argument picks which SML transition runs once the screen is fully
                    // covered.
                    if (scene > SceneManager.GetActiveScene().buildIndex)
                        SML.ObjectSelection2GamePlay();
                    else if (scene == 6)
                        SML.XXX2Store();
                    else
                        SML.ObjectSelection2LevelSelection();
                }
                else
                {
                    Application.Quit();
                }
            }
        }
    }

    public IEnumerator ScreenFadeOut(float speed)
    {
        Color col = screenFade.color;
        // Skips the fade if the overlay is already partly visible; otherwise starts fully opaque
        // and clears it over about 1 / speed seconds.
        if (col.a > 0f)
        {
            yield break;
        }
        col.a = 1f;
        screenFade.color = col;

        while (col.a > 0)
        {
            col.a -= Time.deltaTime * speed;
            screenFade.color = col;
            yield return null;
        }
    }
}
