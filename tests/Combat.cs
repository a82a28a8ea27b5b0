/*
 * Checks the game's combat rules end to end. Each test builds a fresh Scene, seeds the random
 * source where spawns matter, runs frames and places objects by hand, then reads the HUD texts,
 * tag counts and script fields. Play.SpawnEnemy and Play.Missile supply an enemy and hand-made
 * missiles. Playermovement.score is static and outlives a Scene, so tests set it directly, and the
 * assembly attribute in Play.cs runs the tests one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Play that meets through contacts and spawns, in the example's scene.
public class Combat
{
    [Fact]
    public void BallisticRangeIsAbout1019AndGrowsWithHeight()
    {
        // The bounds bracket 100²/9.81 ≈ 1019.4; from 50 units up, the range must be more than 40
        // longer.
        Assert.InRange(enemyai.ballistic_range(100, 9.81f, 0), 1018.5, 1020);
        Assert.True(enemyai.ballistic_range(100, 9.81f, 50) > enemyai.ballistic_range(100, 9.81f, 0) + 40);
    }

    [Fact]
    public void PlayerMissileScoresOnceAndTheEnemyFallsAway()
    {
        var s = new Scene();
        var enemy = Play.SpawnEnemy(s);
        s.Run(1);
        // Two player missiles land on the enemy in the same frame, yet the score must rise by 100
        // only once, and one missile is left over.
        Play.Missile(s, "playermissile", enemy.transform.position);
        Play.Missile(s, "playermissile", enemy.transform.position);
        s.Run(1);
        Assert.Equal("Score:100", s.scoretext.text);
        Assert.True(enemy.GetComponent<enemyai>().disabled);
        Assert.Equal(1, s.Count("playermissile"));
        // Allows up to 200 frames for the disabled enemy to leave; by then it has dropped below 17
        // and expendable holds nothing.
        for (int i = 0; i < 200 && s.Count("Respawn") > 0; i++) s.Run(1);
        Assert.Equal(0, s.Count("Respawn"));
        Assert.True(enemy.transform.position.y < 17);
        Assert.Empty(s.expendable.transform.Cast<Transform>());
        Assert.Equal(100, Playermovement.score);
    }

    /// <summary>
    /// quiet is the number of frames after the first shot with no second one: 45 (0.9 s) normally
    /// and 65 (1.3 s) on easy. The second shot must come within the next 10 frames, so 46 to 55
    /// frames (0.92 to 1.1 s) after the first, or 66 to 75 on easy.
    /// </summary>
    [Theory]
    [InlineData(false, 45)]
    [InlineData(true, 65)]
    public void EnemyFiresLeadingMissilesWithinRangeOncePerFireDelta(bool easy, int quiet)
    {
        var s = new Scene();
        if (easy) s.generator.setdiff();
        var enemy = Play.SpawnEnemy(s);
        s.player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 30);
        // At 1200 units the player lies beyond the range of about 1019, so five frames bring no
        // shot; at 500 units a shot follows.
        enemy.transform.position = s.player.transform.position + new Vector3(1200, 5, 0);
        s.Run(5);
        Assert.Equal(0, s.Count("enemymissile"));
        enemy.transform.position = s.player.transform.position + new Vector3(500, 5, 0);
        s.Run(1);
        var missile = Assert.Single(GameObject.FindGameObjectsWithTag("enemymissile"));
        Assert.Equal(Color.red, missile.GetComponent<TrailRenderer>().material.color);
        // The enemy sits off in x while the player moves along z at 30, so a z speed above 20
        // shows the missile aims ahead of the player.
        Assert.True(missile.GetComponent<Rigidbody>().velocity.z > 20);
        s.Run(quiet);
        Assert.Equal(1, s.Count("enemymissile"));
        s.Run(10);
        Assert.Equal(2, s.Count("enemymissile"));
    }

    [Fact]
    public void EnemySteersAwayWhenCloseToItsWaypointOutsideTheBandAndByHeight()
    {
        var s = new Scene();
        var enemy = Play.SpawnEnemy(s);
        var body = enemy.GetComponent<Rigidbody>();
        // Four placements, each checked after one frame. Near the player, the enemy faces straight
        // away. 200 short of a player far out in z, it faces toward negative z. At y 40 under a
        // player at 100, it climbs at exactly 10. At y 25 over a player at 0, it sinks slower than
        // 1.
        enemy.transform.position = new Vector3(40, 60, 0);
        s.Run(1);
        var away = (enemy.transform.position - s.player.transform.position).normalized;
        Assert.True(Vector3.Distance(enemy.transform.forward, away) < 0.01);
        s.player.transform.position = new Vector3(0, 30, 2600);
        enemy.transform.position = new Vector3(0, 35, 2400);
        s.Run(1);
        Assert.True(enemy.transform.forward.z < 0);
        s.player.transform.position = new Vector3(0, 100, 0);
        enemy.transform.position = new Vector3(500, 40, 0);
        s.Run(1);
        Assert.Equal(10, body.velocity.y);
        s.player.transform.position = new Vector3(0, 0, 0);
        enemy.transform.position = new Vector3(500, 25, 0);
        s.Run(1);
        Assert.True(body.velocity.y > -1);
    }

    [Fact]
    public void EnemyMissileCostsThePlayerALife()
    {
        var s = new Scene();
        s.Run(1);
        // A lone enemy missile at the player takes lives from 6 to 5 and is gone after the frame.
        Play.Missile(s, "enemymissile", s.player.transform.position);
        s.Run(1);
        Assert.Equal("Lives:5", s.livestext.text);
        Assert.Equal(0, s.Count("enemymissile"));
    }

    [Fact]
    public void SpawnerKeepsItsCapUnderExpendableAndRaisesItWithScore()
    {
        var s = new Scene();
        s.playermovement.lives = 1000;
        Random.InitState(3);
        // 199 frames (3.98 s) bring no enemy. The 1200 frames after that keep at most 4 alive, all
        // parented to expendable, and end with exactly 4. A score of 200 then lets a fifth in
        // within 400 frames.
        s.Run(199);
        Assert.Equal(0, s.Count("Respawn"));
        for (int i = 0; i < 120; i++)
        {
            s.Run(10);
            Assert.True(s.Count("Respawn") <= 4);
        }
        Assert.All(GameObject.FindGameObjectsWithTag("Respawn"), e => Assert.Same(s.expendable.transform, e.transform.parent));
        Assert.Equal(4, s.Count("Respawn"));
        Playermovement.score = 200;
        s.Run(400);
        Assert.Equal(5, s.Count("Respawn"));
    }

    [Fact]
    public void EasySpawnsEverySixSecondsAndCapsAtEight()
    {
        var s = new Scene();
        s.generator.setdiff();
        Random.InitState(3);
        // 299 frames (5.98 s) bring no enemy and the next 101 bring one. Each score from 200 to
        // 1400 in steps of 200 is then held for one frame, after which the cap is 8.
        s.Run(299);
        Assert.Equal(0, s.Count("Respawn"));
        s.Run(101);
        Assert.Equal(1, s.Count("Respawn"));
        for (Playermovement.score = 200; Playermovement.score <= 1400; Playermovement.score += 200) s.Run(1);
        Assert.Equal(8, s.generator.maxenemies);
    }

    [Fact]
    public void PlaneLoopsCostsThePlayerTwoLivesAndDestroysOthers()
    {
        var s = new Scene();
        GameObject plane = s.plane;
        // Runs up to 300 frames until Find returns a plane other than the first one. By then the
        // first has flown past x -4000 and the new one stands at the start point.
        for (int i = 0; i < 300 && plane == s.plane; i++)
        {
            s.Run(1);
            plane = GameObject.Find("plane");
        }
        Assert.True(s.plane.transform.position.x < -4000);
        Assert.Equal(new Vector3(2653, 137, 552), plane.transform.position);
        // Meeting the plane costs two lives (6 to 4), and an enemy put on it is destroyed.
        s.player.transform.position = plane.transform.position;
        s.Run(1);
        Assert.Equal("Lives:4", s.livestext.text);
        s.player.transform.position = new Vector3(0, 30, 0);
        var enemy = Play.SpawnEnemy(s);
        enemy.transform.position = GameObject.Find("plane").transform.position;
        s.Run(1);
        Assert.Equal(0, s.Count("Respawn"));
    }

    [Fact]
    public void RepairPlaceGivesSixLivesBack()
    {
        var s = new Scene();
        // Starting from 2 lives, one frame runs before the player is moved onto the repair place;
        // lives then read 6.
        s.playermovement.lives = 2;
        s.Run(1);
        s.player.transform.position = s.repair.transform.position;
        s.Run(1);
        Assert.Equal("Lives:6", s.livestext.text);
    }

    [Fact]
    public void GameOverShowsTheExitScreenAndRestartBringsTheGameBack()
    {
        var s = new Scene();
        Play.SpawnEnemy(s);
        Playermovement.score = 300;
        // With zero lives the player falls below 30 within 10 frames. Within 200 more, the exit
        // screen shows, enemies are cleared, the game, player and HUD are hidden and the score is
        // back to 0. Restart plus one frame shows Lives:6 Score:0.
        s.playermovement.lives = 0;
        s.Run(10);
        Assert.Equal("Lives:0", s.livestext.text);
        Assert.True(s.player.transform.position.y < 30);
        for (int i = 0; i < 200 && !s.exitscreen.activeSelf; i++) s.Run(1);
        Assert.StartsWith("exit screen shows", s.Status());
        Assert.Empty(s.expendable.transform.Cast<Transform>());
        Assert.False(s.game.activeSelf || s.player.activeSelf || s.scorecanvas.activeSelf);
        Assert.Equal(0, Playermovement.score);
        s.Restart();
        s.Run(1);
        Assert.StartsWith("Lives:6 Score:0", s.Status());
        Assert.True(s.player.activeInHierarchy && s.scorecanvas.activeSelf);
    }
}
