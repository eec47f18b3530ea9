/*
 * The tests drive the program the way a person at the console would, through Program.Start and
 * Program.Run, then read the engine's static state and the captured console output. The
 * constructor redirects Console output, resets the saved high score to 0 and opens the menu. The
 * helpers look up the game controller, soldier and camera afresh on every use, because scene loads
 * replace those objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of shared/jobs.md played through the start's scenes and commands from a freshly loaded
// menu, then the rules that the jobs rest on.
public class JobTests
{
    /// <summary>
    /// Collects everything printed during this test, so Count can check lines such as "Interstitial
    /// ad shown".
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        // PlayerPrefs lives in files that outlast each test and run, so the high score is reset
        // before Start builds the menu that reads it.
        PlayerPrefs.SetInt("Highscore", 0);
        Program.Start(false);
    }

    static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    /// <summary>
    /// Null while the menu is showing, because only the game scene has a GameController.
    /// </summary>
    static GameController Game => Object.FindObjectOfType<GameController>();
    static Transform Soldier => Game.player.transform;
    static Transform Camera => Object.FindObjectOfType<FollowCamera>().transform;
    /// <summary>
    /// Texts and Buttons follow the order in which objects were created, which the expected strings
    /// rely on.
    /// </summary>
    static string Texts => string.Join("|", Object.FindObjectsOfType<Text>().Select(t => t.text));
    static string Buttons => string.Join("|", Object.FindObjectsOfType<Button>().Select(b => b.name));
    /// <summary>
    /// Matches whole trimmed lines only, so a line that merely contains the text does not count.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    // Waits for the first zombie, turns the soldier toward it with the left stick, scopes and shoots.
    static PathFindingEnemy ShootTheFirstZombie()
    {
        Play("wait 2.1");
        var zombie = Object.FindObjectOfType<PathFindingEnemy>();
        var d = zombie.transform.position - Soldier.position;
        // Heading from the soldier to the zombie, in degrees measured from +z toward +x and
        // wrapped into 0 to 360; a zombie at (20, 0, 0) gives 90.
        int degrees = (int)Math.Round((Math.Atan2(d.x, d.z) * 180 / Math.PI + 360) % 360);
        // The soldier turns one degree per frame: the stick command's own frame plus degrees-1
        // waited frames gives exactly degrees frames, so 90 degrees is 1 + 89 frames.
        if (degrees > 0) Play("stick Left 1 0", $"wait {(degrees - 1) * 0.02}", "stick Left 0 0");
        // Scope has to come first, because Shoot is hidden until the soldier scopes in.
        Play("click Scope", "click Shoot", "wait 3");
        return zombie;
    }

    [Fact]
    public void MenuShowsTheHighScoreAndItsButtonsWork()
    {
        PlayerPrefs.SetInt("Highscore", 7);
        // Restarts so that the new menu reads the high score of 7.
        Program.Start(false);
        Assert.Equal("Highscore: 7|Tip: scope in, then shoot the zombies", Texts);
        Play("click OK", "click Rate", "click Exit");
        Assert.Equal("Highscore: 7", Texts);
        Assert.Contains("Opening " + Program.StoreAddress, output.ToString());
        Assert.True(Program.quit);
        // quit is still true, so Run skips its frames, but LoadScene builds the game at once,
        // which is why Game is found.
        Play("click Play");
        Assert.NotNull(Game);
    }

    [Fact]
    public void OneAdManagerIsKeptAndShowsANewInterstitialAtEachGameOver()
    {
        var manager = Object.FindObjectOfType<AdManager>();
        // Two full games, each long enough to end in game over, with a return to the menu in
        // between.
        Play("click Play", "wait 30", "click Exit", "click Play", "wait 30");
        Assert.Equal("HP: 0|Kills: 0", Texts);
        Assert.Same(manager, Object.FindObjectsOfType<AdManager>().Single());
        Assert.Equal(1, Count("HandleAdLoaded event received"));
        Assert.Equal(2, Count("Interstitial ad shown"));
    }

    [Fact]
    public void GameStartsWithFullHealthAndTheCameraBehindTheSoldier()
    {
        Play("click Play");
        Assert.Equal("HP: 100|Kills: 0", Texts);
        Assert.Equal("(0.0, 21.0, -30.0)", Camera.position.ToString());
        Assert.Equal(Soldier.rotation.eulerAngles, Camera.rotation.eulerAngles);
    }

    [Fact]
    public void LeftStickMovesAndTurnsTheSoldierAndTheCameraFollows()
    {
        Play("click Play", "stick Left 0 1", "wait 1");
        // The stick command's frame plus 50 waited frames makes 51 frames at 0.1 units each, so
        // the soldier reaches z 5.1.
        Assert.Equal("(0.0, 0.0, 5.1)", Soldier.position.ToString());
        Assert.InRange(Soldier.GetComponent<Animator>().GetFloat("yPosition"), 0.99f, 1f);
        Play("stick Left 1 0", "wait 1");
        // 51 frames of turning at one degree per frame, with the position unchanged.
        Assert.Equal(51f, Soldier.rotation.eulerAngles.y, 3);
        Assert.Equal("(0.0, 0.0, 5.1)", Soldier.position.ToString());
        Assert.True(Camera.position == Soldier.TransformPoint(new Vector3(0f, 21f, -30f)));
        Assert.Equal(Soldier.rotation.eulerAngles, Camera.rotation.eulerAngles);
    }

    [Fact]
    public void WithContinuousLookOffTheRightStickTurnsBecauseTheFingerMoved()
    {
        Program.Start(true);
        Play("click Play", "stick Left 1 0", "wait 0.5");
        // With continuous look off, the left stick alone leaves the heading at 0.
        Assert.Equal(0f, Soldier.rotation.eulerAngles.y);
        Play("stick Right 0.1 0", "stick Right 0.2 0", "wait 0.5");
        Assert.Equal(12f, Soldier.rotation.eulerAngles.y, 3);
        Play("stick Right 0 0", "stick Right 0.1 0");
        Assert.Equal(18f, Soldier.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void ZombiesSpawnAtASpawnPointAndChaseTheSoldierUntilTheyAttack()
    {
        Play("click Play", "wait 2.1");
        var zombie = Object.FindObjectOfType<PathFindingEnemy>();
        // Precision 0 compares after rounding; at 3 units a second, one second brings the zombie
        // from 20 units to 17.
        Assert.Equal(20f, Vector3.Distance(zombie.transform.position, Soldier.position), 0);
        Play("wait 1");
        Assert.Equal(17f, Vector3.Distance(zombie.transform.position, Soldier.position), 0);
        Assert.True(zombie.GetComponent<Animation>().IsPlaying("Walk_1"));
        Play("wait 6.5");
        Assert.True(zombie.GetComponent<Animation>().IsPlaying("Attack_11"));
        Object.FindObjectOfType<FollowCamera>().target = null;
        Play("wait 0.1");
        Assert.Same(zombie.transform, zombie.target);
    }

    [Fact]
    public void AttacksTakeHealthAndAtZeroTheGameIsOver()
    {
        Play("click Play", "wait 8");
        // Steps one frame at a time, up to 200 frames, until the first hit lands.
        for (int i = 0; i < 200 && Game.HP == 100; i++) Play("wait 0.02");
        Assert.InRange(Game.HP, 91, 95);
        var hp = Object.FindObjectsOfType<Text>().First(t => t.name == "HP");
        // A hit tints the HP text and enlarges it; the tweens restore both within 0.5 s.
        Assert.True(hp.color.g < 1f && hp.transform.localScale.x > 1f);
        Play("wait 0.5");
        Assert.True(hp.color.g == 1f && hp.transform.localScale.x == 1f);
        Play("wait 30");
        Assert.Equal("HP: 0", hp.text);
        Assert.Equal(1, Count("Interstitial ad shown"));
        // Game over stops game time.
        Assert.True(Time.timeScale < 1e-6f);
        Assert.Equal("Scope|Replay|Exit", Buttons);
    }

    [Fact]
    public void ScopeLooksDownAndSwapsTheButtonsUntilUnscope()
    {
        Play("click Play");
        // A full bar makes Ultimate appear once Unscope runs.
        Game.ultimateBar.value = 1f;
        Play("click Scope");
        Assert.True(Camera.position == Soldier.position + new Vector3(0f, 15f, 0f));
        Assert.True(Game.scopeImage.enabled);
        Assert.Equal("Shoot|Unscope", Buttons);
        Play("click Unscope");
        Assert.True(Camera.position == Soldier.TransformPoint(new Vector3(0f, 21f, -30f)));
        Assert.False(Game.scopeImage.enabled);
        Assert.Equal("Ultimate|Scope", Buttons);
    }

    [Fact]
    public void ABulletKillsAZombieOnceAndTheKillIsCountedAndSaved()
    {
        Play("click Play");
        var zombie = ShootTheFirstZombie();
        Assert.True(zombie.isDead);
        Assert.False(zombie.GetComponent<BoxCollider>().enabled);
        Assert.Contains("Kills: 1", Texts);
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore", 0));
        // 0.25 is the bonus that Program gives each zombie.
        Assert.Equal(0.25f, Game.ultimateBar.value);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Play("wait 1");
        Assert.True(zombie == null);
    }

    [Fact]
    public void ABulletThatTouchesNothingIsRemovedAfterFiveSeconds()
    {
        // 1 + 44 frames give a 45-degree heading, which lies between the spawn points on the axes;
        // the bullet then lives between 4.9 and 5.1 s.
        Play("click Play", "stick Left 1 0", "wait 0.88", "stick Left 0 0", "click Scope", "click Shoot", "wait 4.9");
        Assert.Single(Object.FindObjectsOfType<Bullet>());
        Play("wait 0.2");
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void AKillBelowTheHighScoreLeavesItAsItIs()
    {
        PlayerPrefs.SetInt("Highscore", 5);
        Play("click Play");
        ShootTheFirstZombie();
        Assert.Contains("Kills: 1", Texts);
        Assert.Equal(5, PlayerPrefs.GetInt("Highscore", 0));
    }

    [Fact]
    public void UltimateSwapsTheSoldierForTheTankForEightSeconds()
    {
        Play("click Play");
        Game.ultimateBar.value = 1f;
        Play("stick Left 0.5 1", "wait 1", "stick Left 0 0", "wait 2", "click Ultimate", "wait 0.2");
        Assert.InRange(Camera.position.y, 22f, 32f);
        // The pose is taken 0.2 s after Ultimate, and the tank has taken it by 0.6 s.
        var pose = (Soldier.position, Soldier.rotation.eulerAngles);
        Play("wait 0.4");
        var tank = Game.tank.transform;
        Assert.False(Game.player.activeSelf);
        Assert.Equal(pose, (tank.position, tank.rotation.eulerAngles));
        Assert.Same(tank, Object.FindObjectOfType<FollowCamera>().target);
        Game.DoUltimate();
        Play("stick Left 0 1", "wait 1", "stick Left 0 0", "wait 6.5");
        Assert.True(tank.gameObject.activeSelf);
        Assert.Equal(100, Game.HP);
        Assert.True(Game.Kills > 0);
        Play("wait 0.5");
        Assert.False(tank.gameObject.activeSelf);
        Assert.Equal((tank.position, tank.rotation.eulerAngles), (Soldier.position, Soldier.rotation.eulerAngles));
        Assert.Equal(0f, Game.ultimateBar.value);
    }

    [Fact]
    public void ExplosionsAppearEveryThreeSecondsAndLastFive()
    {
        Play("click Play", "wait 3.1");
        var first = Object.FindObjectsOfType<DestroyByTime>().Single();
        Assert.Equal("Explosion", first.transform.parent.tag);
        Assert.True(first.transform.position == first.transform.parent.position);
        Play("wait 3");
        Assert.Equal(2, Object.FindObjectsOfType<DestroyByTime>().Length);
        Play("wait 2.1");
        // The first explosion appeared near 3 s and is gone by 8.2 s, five seconds later.
        Assert.True(first == null);
        Assert.Single(Object.FindObjectsOfType<DestroyByTime>());
    }

    [Fact]
    public void PauseResumesOrExitsAndGameOverReplaysOrExitsWithTheNewHighScore()
    {
        // While paused, the waited frames still run but time does not advance.
        Play("click Play", "key Escape", "wait 1");
        Assert.True(Time.timeScale < 1e-6f);
        Assert.Equal("Scope|Resume|Exit", Buttons);
        Play("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Scope", Buttons);
        Play("key Escape", "click Exit");
        Assert.Equal(1f, Time.timeScale);
        // Exit from the pause panel returns to the menu with the time scale back at 1.
        Assert.Equal("Play|Exit|Rate|OK", Buttons);
        Play("click Play");
        ShootTheFirstZombie();
        Play("wait 30", "click Replay");
        Assert.Equal("HP: 100|Kills: 0", Texts);
        Assert.Equal(1f, Time.timeScale);
        Play("wait 30", "click Exit");
        // The kill in the first game raised the saved high score to 1, which the menu now shows.
        Assert.Equal("Highscore: 1|Tip: scope in, then shoot the zombies", Texts);
    }
}
