/*
 * Runs a match: spawns zombies and explosions on timers, shows HP and kills, saves the high score
 * in PlayerPrefs and drives the follow camera. The ultimate swaps the player for a tank for eight
 * seconds through chained coroutines. The swap uses the static last position and rotation that
 * PlayerMoveController writes each physics step, while the ultimate bar drains from 1 to 0. Scope
 * and Unscope change the camera offset and which buttons are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public GameObject[] zombies;
    public Transform[] spawnPositions;
    public GameObject[] explosionPoints;
    public GameObject player;
    public GameObject tank;
    public GameObject explosion;
    public int HP { get; set; }
    public int Kills { get; set; }
    public Text hpText, killsText;
    public Slider ultimateBar;
    public Image scopeImage;
    public GameObject shootButton;
    public GameObject ultimateButton;
    public GameObject scopeButton;
    public GameObject unscopeButton;
    FollowCamera followCamera;
    PlayerController playerController;
    [HideInInspector]
    public int highScore;
    /// <summary>
    /// These are written by PlayerMoveController.FixedUpdate on whichever body is active, so the
    /// tank and the player each appear where the other was.
    /// </summary>
    internal static Vector3 lastPositionOfPlayer;
    internal static Quaternion lastRotationOfPlayer;
    bool isScoped;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces the inspector array with every object in the scene tagged Explosion.
        explosionPoints = GameObject.FindGameObjectsWithTag("Explosion");
        HP = 100;
        Kills = 0;
        highScore = PlayerPrefs.GetInt("Highscore", 0);
        hpText.text = "HP: " + HP.ToString();
        killsText.text = "Kills: " + Kills.ToString();
        followCamera = FindObjectOfType<FollowCamera>();
        // The camera starts behind and above the player and copies its rotation instead of looking
        // at it.
        FCSettings(player.transform, new Vector3(0, 21f, -30f), false);
        // The first zombie spawns after 2 seconds and another every 2 seconds after that;
        // explosions spawn every 3 seconds.
        InvokeRepeating("SpawnZombies", 2f, 2f);
        InvokeRepeating("SpawnExplosion", 3f, 3f);
    }
    // Update is called once per frame
    void Update()
    {
        // The ultimate button is offered only while the bar is exactly full and the view is not
        // scoped.
        if (ultimateBar.value == 1 && !isScoped)
        {
            ultimateButton.SetActive(true);
        }else
        {
            ultimateButton.SetActive(false);
        }
    }

    void SpawnZombies()
    {
        Instantiate(zombies[UnityEngine.Random.Range(0, zombies.Length)], spawnPositions[UnityEngine.Random.Range(0, spawnPositions.Length)].position, Quaternion.identity);
    }
    void SpawnExplosion()
    {
        Instantiate(explosion, explosionPoints[UnityEngine.Random.Range(0, explosionPoints.Length)].transform);
    }
    public void DoUltimate()
    {
        if (player.activeSelf)
        {
            // The camera rises from 21 to 33 during the same half second that WaitToTank waits
            // before the swap.
            StartCoroutine(followCamera.ChangeY(21f, 33f, 0.5f));
            StartCoroutine(WaitToTank(0.5f));
        }
    }
    IEnumerator WaitToTank(float time)
    {
        yield return new WaitForSeconds(time);
        player.SetActive(false);
        // The tank's offset is much larger (300 up, 800 back), and ChangeY then lowers the height
        // from 500 to 300.
        FCSettings(tank.transform, new Vector3(0, 300f, -800f), false);
        tank.SetActive(true);
        StartCoroutine(followCamera.ChangeY(500f, 300f, 0.5f));
        tank.transform.position = lastPositionOfPlayer;
        tank.transform.rotation = lastRotationOfPlayer;
        StartCoroutine(WaitToPlayer(8f));
        // The bar drains from 1 to 0 over the same 8 seconds the tank lasts, so Update keeps the
        // ultimate button hidden meanwhile.
        StartCoroutine(ChangeBarValue(1, 0, 8));
    }
    IEnumerator WaitToPlayer(float time)
    {
        yield return new WaitForSeconds(time);
        tank.SetActive(false);
        FCSettings(player.transform, new Vector3(0, 21f, -31f), false);
        player.SetActive(true);
        StartCoroutine(followCamera.ChangeY(33f, 21f, 0.5f));
        player.transform.position = lastPositionOfPlayer;
        player.transform.rotation = lastRotationOfPlayer;
    }
    void FCSettings(Transform target, Vector3 offsetPosition, bool lookAt)
    {
        followCamera.target = target;
        followCamera.offsetPosition = offsetPosition;
        followCamera.lookAt = lookAt;
    }

    public IEnumerator ChangeBarValue(float v_start, float v_end, float duration)
    {
        playerController = FindObjectOfType<PlayerController>();
        float elapsed = 0.0f;
        while (elapsed < duration)
        {
            // Example: with duration 8, after 2 seconds the bar reads Lerp(1, 0, 0.25) = 0.75.
            ultimateBar.value = Mathf.Lerp(v_start, v_end, (elapsed / duration));
            elapsed += Time.deltaTime;
            yield return null;
        }
        ultimateBar.value = v_end;
        ultimateButton.SetActive(false);
    }

    public void UpdateHP()
    {
        hpText.text = "HP: " + HP;
        LeanTween.colorText(hpText.rectTransform, Color.red, 0.2f);
        // The text grows to 1.2 scale and turns red over 0.2 seconds, then the callback returns it
        // to normal size and white.
        LeanTween.scale(hpText.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.2f).setOnComplete(() =>
       {
           LeanTween.scale(hpText.gameObject, new Vector3(1f, 1f, 1f), 0.2f);
           LeanTween.colorText(hpText.rectTransform, Color.white, 0.2f);
       });
    }
    public void UpdateKills(int add)
    {
        Kills += add;
        killsText.text = "Kills: " + Kills;
        LeanTween.colorText(killsText.rectTransform, Color.red, 0.2f);
        LeanTween.scale(killsText.gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.2f).setOnComplete(() =>
        {
            LeanTween.scale(killsText.gameObject, new Vector3(1f, 1f, 1f), 0.2f);
            LeanTween.colorText(killsText.rectTransform, Color.white, 0.2f);
        });
        // The saved value is updated whenever kills pass the high score that was read at Start.
        if(Kills > highScore)
        {
            PlayerPrefs.SetInt("Highscore", Kills);
        }
    }
    public void GameOver()
    {
        FindObjectOfType<UIController>().OnGameOver(true);
    }

    public void UpdateUlti(float v)
    {
        if(gameObject.tag != "Tank")
        {
            ultimateBar.value += v;
        }
    }

    public void Scope()
    {
        isScoped = true;
        // The scoped offset sits 15 units above the target with no distance behind it.
        followCamera.offsetPosition = new Vector3(0f, 15f, 0f);
        scopeImage.enabled = true;
        shootButton.SetActive(true);
        unscopeButton.SetActive(true);
        scopeButton.SetActive(false);
    }
    public void Unscope()
    {
        isScoped = false;
        followCamera.offsetPosition = new Vector3(0f, 21f, -30f);
        scopeImage.enabled = false;
        shootButton.SetActive(false);
        unscopeButton.SetActive(false);
        scopeButton.SetActive(true);
    }
}
