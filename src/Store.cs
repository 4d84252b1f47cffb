/*
 * Shows the coin balance on the store screen and announces each coin purchase. It polls the
 * PlayerPrefs balance and compares it with a cached value. Back returns to the scene name that
 * ObjectSelection.OnClickStore stored in "SceneName", using a loading bar when that scene is
 * ObjectSelection and a screen fade otherwise.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Store : MonoBehaviour
{
    public AudioSource buttonClick;
    public Text currentCash;
    public GameObject PurchasedScreen;
    
    /// <summary>
    /// Last balance seen; a purchase is detected when the stored balance rises above it.
    /// </summary>
    int playerCash;

    [Header("ScreenFade")]
    public Image screenFade;
    public float fadeSpeed = 1f;
    public bool fadeOnStart = true;
    public bool fadeOnExit = true;

    [Header("Loading UI")]
    public GameObject loadingScreen;

    public Image loadingBar;
    private AsyncOperation async;
    
    void Start()
    {
        if (screenFade)
        {
            StartCoroutine(ScreenFadeOut(fadeSpeed));
        }

        playerCash = PlayerPrefs.GetInt("CurrentCash");
        // FixedUpdate does not run while timeScale is 0, so the scale is reset here to keep
        // purchase polling alive.
        Time.timeScale = 1;
    }

    void FixedUpdate()
    {
        currentCash.text = "x " + PlayerPrefs.GetInt("CurrentCash");

        // Example: cached 500 and stored 2500 gives "PACK OF 2000 COINS"; the cache is then
        // updated so the popup appears once per increase.
        if(PlayerPrefs.GetInt("CurrentCash") > playerCash)
        {
            PurchasedScreen.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "PACK OF " + (PlayerPrefs.GetInt("CurrentCash") - playerCash) + " COINS PURCHASED SUCESSFULLY.";
            playerCash = PlayerPrefs.GetInt("CurrentCash");
            PurchasedScreen.SetActive(true);
        }
    }

    public void onClickOk()
    {
        buttonClick.Play();
        PurchasedScreen.SetActive(false);
    }

    public void onClickBack()
    {
        buttonClick.Play();
        // Returning to ObjectSelection goes through the async load with a progress bar; any other
        // scene fades out first.
        if(PlayerPrefs.GetString("SceneName") == "ObjectSelection")
            StartCoroutine(LoadLiveScene(1));
        else if (screenFade)
        {
                StartCoroutine(ScreenFadeIn(fadeSpeed * 2, true, 1));
        }
    }

    IEnumerator LoadLiveScene(int scene)
    {
        loadingScreen.SetActive(true);
        // Loads the scene by its stored name and mirrors the load progress into the bar each
        // frame.
        async = SceneManager.LoadSceneAsync(PlayerPrefs.GetString("SceneName"));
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

        while (col.a < 1)
        {
            col.a += Time.deltaTime * speed;
            screenFade.color = col;
            yield return null;

            // After the screen is fully opaque, either reloads the stored scene or quits the
            // application.
            if (col.a >= 1f)
            {
                if (loadScene)
                {
                    SceneManager.LoadScene(PlayerPrefs.GetString("SceneName"));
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
        // Fades in only from a clear overlay: starts opaque and lowers alpha by deltaTime times
        // speed each frame.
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
