/*
 * Tests the player's controls and the scene's other scripts, each on a fresh Scene driven by
 * Scene.Run with held keys. It also holds two helpers that Combat uses: SpawnEnemy runs frames
 * until the spawner has made an enemy, and Missile copies the missile template by hand. The
 * engine's object list, the held keys and the score are static, so the assembly attribute turns
 * off parallel test runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Flying, firing, the HUD, the exit screen, the camera and the rotor, in the example's scene.
public class Play
{
    // Runs frames until the spawner has made an enemy, and returns it before it has started.
    public static GameObject SpawnEnemy(Scene s)
    {
        // A fixed seed makes the spawn the same on every run; if none appears within 500 frames,
        // indexing the empty array throws.
        UnityEngine.Random.InitState(7);
        for (int i = 0; i < 500 && s.Count("Respawn") == 0; i++) s.Run(1);
        return GameObject.FindGameObjectsWithTag("Respawn")[0];
    }

    // A copy of the missile template, tagged and launched as the scripts do.
    public static GameObject Missile(Scene s, string tag, Vector3 at)
    {
        // The copy takes the template's inactive flag and must be switched on; its scripts start
        // on the next frame.
        var m = Component.Instantiate(s.missile, at, s.missile.transform.rotation);
        m.tag = tag;
        m.SetActive(true);
        return m;
    }

    [Fact]
    public void FliesAlongItsHeadingWithinSpeedAndPitchLimits()
    {
        var s = new Scene();
        var body = s.player.GetComponent<Rigidbody>();
        s.Run(20, "D");
        s.Run(20, "A");
        var heading = s.player.transform.forward;
        var start = s.player.transform.position;
        // Twenty frames turning right, then twenty turning left, leave the yaw between 5 and 90
        // degrees.
        Assert.InRange(s.player.transform.localEulerAngles.y, 5, 90);
        s.Run(150, "W");
        // 150 frames (3 s) on W reach the maxspeed of 40 set in Scene, and the path stays on the
        // heading; Z then stops the body dead.
        Assert.InRange(body.velocity.magnitude, 39.99, 40.01);
        Assert.True(Vector3.Distance((s.player.transform.position - start).normalized, heading) < 0.01);
        s.Run(1, "Z");
        Assert.Equal(0, body.velocity.magnitude);
        // The wheel pitches up to 30 degrees and no further. 120 frames down end at 330, that is
        // -30, with no roll. At height 4 the pitch goes back to 0.
        s.Run(45, "Wheel=1");
        Assert.InRange(s.player.transform.localEulerAngles.x, 29.9, 30.1);
        Assert.InRange(s.player.transform.localEulerAngles.z, -0.01, 0.01);
        s.Run(120, "Wheel=-1");
        Assert.InRange(s.player.transform.localEulerAngles.x, 329.9, 330.1);
        s.player.transform.position = new Vector3(0, 4, 0);
        s.Run(1);
        Assert.Equal(0, s.player.transform.localEulerAngles.x);
    }

    [Fact]
    public void FiresOneMissileAlongTheHeadingPerFireDelta()
    {
        var s = new Scene();
        s.Run(10, "D");
        s.Run(10, "A");
        s.Run(10, "Mouse0");
        var missile = Assert.Single(GameObject.FindGameObjectsWithTag("playermissile"));
        // The missile leaves along the heading and does not harm its own player. It stays alone
        // through 18 more frames of firing, a second comes within 12 after that, and one moved to
        // y 1.9 is gone the next frame.
        Assert.True(Vector3.Distance(missile.GetComponent<Rigidbody>().velocity.normalized, s.player.transform.forward) < 0.02);
        Assert.Equal("Lives:6", s.livestext.text);
        s.Run(18, "Mouse0");
        Assert.Equal(1, s.Count("playermissile"));
        s.Run(12, "Mouse0");
        Assert.Equal(2, s.Count("playermissile"));
        missile.transform.position = new Vector3(0, 1.9f, 0);
        s.Run(1);
        Assert.Equal(1, s.Count("playermissile"));
    }

    [Fact]
    public void ExitButtonEndsTheRun()
    {
        var s = new Scene();
        s.Run(1);
        // After ExitGame every RunFrame returns at once, so holding W moves nothing.
        s.exit.ExitGame();
        var at = s.player.transform.position;
        s.Run(10, "W");
        Assert.False(Engine.running);
        Assert.Equal(at, s.player.transform.position);
    }

    [Fact]
    public void CameraSitsAtTheOffsetAndLooksAtTheTarget()
    {
        var s = new Scene();
        s.Run(15, "D", "W");
        Transform target = s.player.transform, cam = s.mainCamera.transform;
        // With Space.Self, the offset (0,4,-12) turns with the player: 4 along its up and 12 back
        // along its forward. The camera looks at a point 2 above the player, the y set in Scene.
        // In world space with lookAt off, the offset is added unturned and the player's rotation
        // is copied.
        Assert.True(Vector3.Distance(cam.position, target.position + target.up * 4 - target.forward * 12) < 1e-3);
        Assert.True(Vector3.Distance(cam.forward, (target.position + new Vector3(0, 2, 0) - cam.position).normalized) < 1e-3);
        var controller = s.mainCamera.GetComponent<camcontroller>();
        foreach (var (field, value) in new (string, object)[] { ("offsetPositionSpace", Space.World), ("lookAt", false) })
            typeof(camcontroller).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(controller, value);
        s.Run(1, "D");
        Assert.Equal(target.position + new Vector3(0, 4, -12), cam.position);
        Assert.Equal(target.rotation, cam.rotation);
    }

    [Fact]
    public void RotorSitsAboveThePlayerAndSpinsFasterWhileSpaceIsHeld()
    {
        var s = new Scene();
        s.Run(20, "Space");
        var rotor = s.wingObject.transform;
        // The rotor ends 3 above the player.
        Assert.Equal(s.player.transform.position + new Vector3(0, 3, 0), rotor.position);
        // The angle between two rotations is 2·acos|dot|. 20 degrees a frame is 1000 degrees a
        // second with Space, and about 11.3 degrees a frame (565 a second) with W held instead.
        double Turn(string key)
        {
            var a = rotor.rotation;
            s.Run(1, key);
            var b = rotor.rotation;
            return 2 * Math.Acos(Math.Min(1, Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w))) * 180 / Math.PI;
        }
        Assert.InRange(Turn("Space"), 20, 20.2);
        Assert.InRange(Turn("W"), 11.2, 11.4);
    }
}
