/*
 * Drives the game through the host's Play, the engine's Run and Frame, and attack coroutines
 * started by hand, then checks console text, the active scene and object state. Each test captures
 * console output and loads a fresh Main with its first frame already played. Hits are staged by
 * placing a bare collider on the player.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in's state is static, so these run one at a time, each on a freshly loaded Main.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Program.Start();
    }

    static GameObject[] Clones(string name) => Engine.objects.Where(o => o.name == name + "(Clone)").ToArray();

    [Fact]
    public void PlayerWhoMovesAwayReachesVictoryThroughEveryPrisonLevel()
    {
        // Moving right, then holding down for 175 s, plays the whole fight; the player is expected
        // to outrun every bullet, and no HP text is ever printed.
        Program.Play("right 2");
        Program.Play("down 175");
        string shown = output.ToString();
        Assert.Equal("Victory", SceneManager.active);
        Assert.Contains("MAXIMUM DEATH", shown);
        Assert.True(shown.IndexOf("SUPERMAX") < shown.IndexOf("HYPERMAX") && shown.IndexOf("HYPERMAX") < shown.IndexOf("CLIMAX"));
        Assert.DoesNotContain("HP:", shown);
    }

    [Fact]
    public void IntroWaitsForThePlayerToMove()
    {
        Engine.Run(30);
        Assert.DoesNotContain("Music starts", output.ToString());
        Assert.Empty(Clones("Bullet"));
    }

    [Fact]
    public void EachHitLowersHPAndTheLastLoadsGameOverTwoSecondsLater()
    {
        GameObject player = GameObject.Find("Player");
        // A live object with only a collider: overlaps are tested from scripted objects, so only
        // the player's OnTriggerEnter2D fires.
        GameObject bullet = new GameObject("Bullet");
        bullet.AddComponent<CircleCollider2D>().radius = 0.1f;
        // Each hit overlaps for 30 frames, which fires the enter message once, on the first frame.
        // It then moves away for one frame so the pair leaves the touching set and the next hit
        // counts again.
        void Hit()
        {
            bullet.transform.position = player.transform.position;
            Engine.Run(0.5f);
            bullet.transform.position = new Vector3(9, 9);
            Engine.Frame();
        }
        for (int hp = 2; hp >= 0; hp--)
        {
            Hit();
            Assert.Contains("HP: " + hp, output.ToString());
        }
        Assert.Contains("Music stops", output.ToString());
        Assert.True(GameObject.Find("FillBlackScreen").GetComponent<SpriteRenderer>().enabled);
        Assert.False(GameObject.Find("JailCell").GetComponent<SpriteRenderer>().enabled);
        Hit();
        Assert.DoesNotContain("HP: -1", output.ToString());
        // From the third hit's frame, its 30 remaining frames and this hit's 31 put about 1.02 s
        // behind, so Main is still loaded; the next second passes the two seconds.
        Assert.Equal("Main", SceneManager.active);
        Engine.Run(1);
        Assert.Equal("GameOver", SceneManager.active);
    }

    [Fact]
    public void LastHitAfterVictoryHidTheJailCellStillLoadsGameOver()
    {
        Program.Play("right 2");
        // Takes half-second steps holding down until Find returns null, which happens once the
        // jail cell is deactivated or removed.
        while (GameObject.Find("JailCell") != null)
            Program.Play("down 0.5");
        for (int hit = 0; hit < 3; hit++)
            GameManager.Instance.DamagePlayer();
        Engine.Run(2.1f);
        Assert.Equal("GameOver", SceneManager.active);
    }

    [Fact]
    public void ClickInGameOverLoadsMain()
    {
        SceneManager.LoadScene("GameOver");
        Engine.Run(1);
        Assert.Null(GameObject.Find("Player"));
        Program.Play("click");
        Engine.Frame();
        Assert.Equal("Main", SceneManager.active);
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void ArrowKeysMoveTheHeartAndCountTheDistance()
    {
        GameObject player = GameObject.Find("Player");
        // Speed 3 over 60 frames of 1/60 s moves 3 units per step: x goes from 0 to 3, y from -3
        // to 0, and the distance sums to 6.
        Program.Play("right 1");
        Program.Play("up 1");
        Assert.Equal(3, player.transform.position.x, 2);
        Assert.Equal(0, player.transform.position.y, 2);
        Assert.Equal(6, player.GetComponent<UndertaleHeartTest>().distanceMoved, 2);
    }

    [Fact]
    public void BulletFlowerSpiralsOneHundredBulletsClockwiseFromUp()
    {
        BulletFlower flower = GameObject.Find("BulletFlowerLeft").GetComponent<BulletFlower>();
        flower.StartCoroutine(flower.AttackSequence());
        // At 3.95 s the test expects 50 bullets, the first aimed straight up and the next turned
        // right, so the spiral runs clockwise.
        Engine.Run(2 + 1.95f);
        GameObject[] bullets = Clones("Bullet");
        Assert.Equal(50, bullets.Length);
        Vector2 first = bullets[0].GetComponent<Rigidbody2D>().velocity, second = bullets[1].GetComponent<Rigidbody2D>().velocity;
        Assert.True(first.x == 0 && first.y > 0 && second.x > 0);
        Engine.Run(2);
        Assert.Equal(100, Clones("Bullet").Length);
        Assert.Contains("BulletFlowerLeft stops", output.ToString());
    }

    [Fact]
    public void HomingBulletClosesOnThePlayerSlowlyAndIsGoneAfterItsLife()
    {
        HomingBulletSpawner heart = GameObject.Find("Heart").GetComponent<HomingBulletSpawner>();
        heart.StartCoroutine(heart.AttackSequenceSmall());
        // The first bullet spawns as StartCoroutine runs the routine to its first yield; 0.75 s
        // later its distance is taken as the start.
        Engine.Run(0.75f);
        GameObject bullet = Clones("HomingBullet")[0];
        Vector3 player = GameObject.Find("Player").transform.position;
        float distance = (bullet.transform.position - player).magnitude;
        Engine.Run(3);
        Assert.True((bullet.transform.position - player).magnitude < distance - 1.5f);
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.magnitude <= 1.0001f);
        Engine.Run(2.1f);
        Assert.DoesNotContain(bullet, Engine.objects);
    }

    [Fact]
    public void VisorHeartAndOrbWavesPutMovingBulletsOnTheField()
    {
        VisorBulletSpawner visor = GameObject.Find("Visor").GetComponent<VisorBulletSpawner>();
        visor.StartCoroutine(visor.AttackSequenceSmall());
        HomingBulletSpawner heart = GameObject.Find("Heart").GetComponent<HomingBulletSpawner>();
        heart.StartCoroutine(heart.AttackSequence());
        // StartCoroutine runs each routine to its first yield at once, so one shot of each is out
        // before any frame.
        Assert.Single(Clones("Bullet"));
        Assert.Single(Clones("HomingBullet"));
        JudgementOrb orb = Engine.objects.First(o => o.name == "JudgementOrb1").GetComponent<JudgementOrb>();
        orb.gameObject.SetActive(true);
        orb.StartCoroutine(orb.AttackSequenceSmall());
        // 30 frames reach the second shots, which are due 0.499 s after the first: 2 visor bullets
        // and 2 orb rings of 12, while the homing one-second wait has not ended.
        Engine.Run(0.5f);
        Assert.Equal(2 + 24, Clones("Bullet").Length);
        Assert.All(Clones("Bullet").Concat(Clones("HomingBullet")), b => Assert.True(b.GetComponent<Rigidbody2D>().velocity.magnitude > 0));
    }

    [Fact]
    public void VictoryObjectSlidesUpFromMinusTwoInTwoSeconds()
    {
        SceneManager.LoadScene("Victory");
        Engine.Frame();
        Engine.Frame();
        Transform victory = GameObject.Find("Victory").transform;
        // Positions of -2, -1 and 0 show a linear slide of one unit per second.
        Assert.Equal(-2, victory.position.y, 1);
        Engine.Run(1);
        Assert.Equal(-1, victory.position.y, 1);
        Engine.Run(1.1f);
        Assert.Equal(0, victory.position.y, 5);
    }
}
