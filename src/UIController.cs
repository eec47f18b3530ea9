/*
 * Handles the pause and game-over screens. Escape nearly freezes time and shows the pause panel,
 * and game over shows an interstitial ad and the game-over panel. Exit and replay load a scene by
 * build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
    public GameObject pausePanel, gameOverPanel;
    AdManager adManager;
    GameController gameController;

    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
        adManager = FindObjectOfType<AdManager>();
    }

    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            // Time is set to a tiny scale rather than zero; LoadScene restores it to 1 when the
            // menu starts.
            SetTimeScale(0.000000001f);
            OnPause(true);
        }
    }
    public void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
    }
    public void OnGameOver(bool state)
    {
        adManager.ShowAd();
        SetTimeScale(0.000000001f);
        gameOverPanel.SetActive(state);
    }
    public void OnPause(bool state)
    {
        pausePanel.SetActive(state);
    }
    public void OnExit(int scene)
    {
        SceneManager.LoadScene(scene);
    }
    public void OnReplay(int scene)
    {
        SceneManager.LoadScene(scene);
    }
    public void OnResume(bool state)
    {
        OnPause(state);
    }
}
