/*
 * Menu script that restores normal time scale, shows the saved high score, and loads a scene by
 * build index or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{
    public Text highscore;
    private void Start()
    {
        Time.timeScale = 1f;
        highscore.text = "Highscore: " + PlayerPrefs.GetInt("Highscore", 0);
    }
    public void Play(int scene)
    {
        SceneManager.LoadScene(scene);
    }
    public void Exit()
    {
        Application.Quit();
    }

    public void OpenGPLink(string link)
    {
        Application.OpenURL(link);
    }
}
