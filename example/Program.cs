// The host's part, as the engine and the scene file would do it: builds the scene in code on the
// engine stand-in, reads one command a line from standard input, runs frames and prints what the
// screen would show. Commands: "N [keys]" (W A S D Space Z Mouse0 Wheel=v), easy, restart, exit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole play scene in its constructor and keeps handles to the objects and scripts that
/// the tests and the command loop reach into. Each new Scene empties the shared engine lists, so an
/// older Scene's objects stop running once a new one is built.
/// </summary>
public class Scene
{
    public readonly GameObject game, player, enemy, expendable, missile, scorecanvas, exitscreen, plane, repair, mainCamera, wingObject;
    public readonly Playermovement playermovement;
    public readonly generateenemy generator;
    public readonly exitscr exit;
    public readonly Text livestext, scoretext;

    public Scene()
    {
        // Must come before any object is made, because each GameObject adds itself to the engine's
        // list when constructed. Reset clears that list along with the held keys and the quit
        // flag.
        Engine.Reset();
        // The difficulty is static, so an easy game set in an earlier scene would otherwise carry
        // over.
        generateenemy.difficulty = 0;
        game = new GameObject("Game");
        player = Make("Player", new Vector3(0, 30, 0), game, 2);
        player.tag = "Player";
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<AudioSource>();
        playermovement = player.AddComponent<Playermovement>();

        // Templates such as this missile and the enemy below stay inactive, so the engine starts
        // and updates none of their scripts and tag searches skip them. A copy made from one
        // starts inactive too.
        missile = Make("missile", new Vector3(), null, 1, true);
        missile.SetActive(false);
        missile.AddComponent<capsulecode>();
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<TrailRenderer>();

        enemy = Make("enemy", new Vector3(), game, 10);
        enemy.SetActive(false);
        var ai = enemy.AddComponent<enemyai>();
        (ai.playerp, ai.missl, ai.misslspeed, ai.normspeed, ai.speeden, ai.heightallowed) = (player, missile, 100, 5, 10, 10);
        enemy.AddComponent<Rigidbody>().useGravity = false;
        enemy.AddComponent<AudioSource>();

        expendable = Make("expendable", new Vector3(), game);
        generator = Make("generator", new Vector3(), game).AddComponent<generateenemy>();
        (generator.playerp, generator.enemy) = (player, enemy);

        // The HUD canvas, exit screen, plane, repair place, camera and rotor sit at the root,
        // outside game, so deactivating game leaves them running.
        scorecanvas = Make("scorecanvas", new Vector3(), null);
        livestext = Make("livestext", new Vector3(), scorecanvas).AddComponent<Text>();
        scoretext = Make("scoretext", new Vector3(), scorecanvas).AddComponent<Text>();
        (playermovement.speed, playermovement.speedup, playermovement.torque, playermovement.maxspeed, playermovement.missilespeed) = (20, 20, 2, 40, 120);
        (playermovement.missl, playermovement.livestext, playermovement.scoretext) = (missile, livestext, scoretext);

        exitscreen = Make("Exitscreen", new Vector3(), null);
        exit = exitscreen.AddComponent<exitscr>();
        plane = Make("plane", new Vector3(2653, 137, 552), null, 15, false);
        plane.AddComponent<Planesscr>().speed = 1;
        repair = Make("repairplace", new Vector3(0, 30, 300), null, 10, true);
        repair.AddComponent<repairplace>();

        mainCamera = Make("Main Camera", new Vector3(), null);
        var cam = mainCamera.AddComponent<camcontroller>();
        (cam.x, cam.y, cam.z) = (0, 2, 0);
        // These four camcontroller fields are set by reflection as private instance fields. If one
        // is renamed or made public, GetField gives null and the constructor throws.
        foreach (var (field, value) in new (string, object)[] { ("target", player.transform), ("offsetPositionSpace", Space.Self), ("offsetPosition", new Vector3(0, 4, -12)), ("lookAt", true) })
            typeof(camcontroller).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(cam, value);

        wingObject = Make("wing", new Vector3(0, 33, 0), null);
        wingObject.AddComponent<wing>();
        wingObject.AddComponent<Rigidbody>().useGravity = false;
    }

    /// <summary>
    /// A radius of zero or less leaves the object with no collider; otherwise it gets a sphere of
    /// that radius, made a trigger when asked. For example, Make("enemy", …, game, 10) gives a
    /// solid 10-unit sphere under game.
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent, float radius = 0, bool trigger = false)
    {
        var o = new GameObject(name);
        o.transform.position = position;
        o.transform.parent = parent?.transform;
        if (radius > 0)
        {
            var c = o.AddComponent<Collider>();
            (c.radius, c.isTrigger) = (radius, trigger);
        }
        return o;
    }

    // The restart button on the exit screen.
    public void Restart()
    {
        // Undoes what game over leaves behind (game, player and HUD hidden, exit screen shown)
        // before the scripts reset their own state.
        game.SetActive(true);
        player.SetActive(true);
        scorecanvas.SetActive(true);
        exitscreen.SetActive(false);
        playermovement.resetobj();
        generator.resettimer();
    }

    // Runs n frames holding the keys; "Wheel=v" sets the mouse wheel.
    public void Run(int n, params string[] keys)
    {
        // Keys are cleared on every call, so they stay held only for these n frames, and a call
        // with no keys releases everything, the wheel included.
        Input.held.Clear();
        Input.wheel = 0;
        foreach (var k in keys)
            if (k.StartsWith("Wheel=")) Input.wheel = float.Parse(k.Substring(6), CultureInfo.InvariantCulture);
            else Input.held.Add(Enum.Parse<KeyCode>(k, true));
        // Zero or a negative n runs no frame.
        for (int i = 0; i < n; i++) Engine.RunFrame();
    }

    /// <summary>
    /// Counts only objects active in the hierarchy, so the inactive templates never count.
    /// </summary>
    public int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>
    /// Enemies are counted by the tag Respawn, and missiles by both missile tags.
    /// </summary>
    public string Status() => (exitscreen.activeSelf ? "exit screen shows" : livestext.text + " " + scoretext.text)
        + $" | player {player.transform.position} | enemies {Count("Respawn")} | missiles {Count("playermissile") + Count("enemymissile")}";

    static void Main()
    {
        var scene = new Scene();
        string line;
        // Ends at the end of input or once the game has quit, for example after exit.
        while (Engine.running && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                // Command names match case-sensitively; any other first word is read as a frame
                // count.
                if (words[0] == "easy") scene.generator.setdiff();
                else if (words[0] == "restart") scene.Restart();
                else if (words[0] == "exit") scene.exit.ExitGame();
                else scene.Run(int.Parse(words[0]), words.Skip(1).ToArray());
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("commands: N [W A S D Space Z Mouse0 Wheel=v], easy, restart, exit");
                // Skips the status line for a command that could not be read.
                continue;
            }
            Console.WriteLine(Engine.running ? scene.Status() : "the game has quit");
        }
    }
}
