using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes of the rifle and gameplay screens. Each method loads the scene that its name says.
/// </summary>
public class SceneManagerLocal : MonoBehaviour
{
    public void ObjectSelection2GamePlay()
    {
        SceneManager.LoadScene("GamePlay");
    }

    public AsyncOperation ObjectSelection2GamePlayAsync()
    {
        return SceneManager.LoadSceneAsync("GamePlay");
    }

    public void ObjectSelection2LevelSelection()
    {
        SceneManager.LoadScene("LevelSelection");
    }

    public void XXX2Store()
    {
        SceneManager.LoadScene("Store");
    }

    public AsyncOperation GamePlay2GamePlayAsync()
    {
        return SceneManager.LoadSceneAsync("GamePlay");
    }

    public void GamePlay2GameOver()
    {
        SceneManager.LoadScene("GameOver");
    }

    public void GamePlay2MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
