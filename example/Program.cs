// The host's part: builds the scenes in code on the stand-in engine and plays frames from typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Kept across input lines: a mouse= word replaces it, and lines without one reuse the last
    /// value. It starts at 400,300, which the camera maps to its own centre.
    /// </summary>
    static Vector3 mouse = new Vector3(400, 300, 0);

    public static void Main(string[] args)
    {
        // Number already parses with the invariant culture; this also makes the figures Print
        // writes use a dot as the decimal separator on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Register();
        // Scenes must be registered before Begin, since Begin builds the named scene at once; with
        // no argument, play starts in Intro.
        Engine.Begin(args.Length > 0 ? args[0] : "Intro");
        string line;
        while ((line = Console.ReadLine()) != null) Play(line);
    }

    /// <summary>
    /// The first word is the number of seconds to play. Each later word is a held button or key, an
    /// axis given as name=value, or mouse=x,y in screen pixels.
    /// </summary>
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var names = new List<string>();
        var axes = new Dictionary<string, float>();
        // Splitting on both = and , turns "Fire1" into one piece (a held name), "Vertical=0.5"
        // into two and "mouse=400,450" into three. A value that is not a number makes float.Parse
        // throw, and Main does not catch it.
        foreach (var pair in words.Skip(1).Select(w => w.Split('=', ',')))
        {
            if (pair.Length == 1) names.Add(pair[0]);
            else if (pair[0] == "mouse") mouse = new Vector3(Number(pair[1]), Number(pair[2]), 0);
            else axes[pair[0]] = Number(pair[1]);
        }
        // The held set is replaced, not merged, so any name left off this line is released. A name
        // repeated from the last line stays held without counting as a new press.
        Input.Hold(names, axes, mouse);
        // The frame count is the seconds divided by the fixed 0.02 step, rounded half to even: "1"
        // gives 50 frames, while "0.01" gives 0.5, which rounds to 0, so no frame runs but the
        // state is still printed.
        for (int i = (int)Math.Round(Number(words[0]) / Time.deltaTime); i > 0; i--) Engine.Frame();
        Print();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static void Register()
    {
        Engine.Register("Intro", Intro);
        Engine.Register("TestZallelio", TestZallelio);
        Engine.Register("Player", PlayerScene);
    }

    /// <summary>
    /// Lists only active objects, so the inactive prefabs never appear. Health comes from the first
    /// of the three components the object has, and the gizmo lines are those drawn during the last
    /// frame.
    /// </summary>
    static void Print()
    {
        Console.WriteLine($"t={Time.time:0.00} scene={UnityEngine.SceneManagement.SceneManager.GetActiveScene().name}");
        foreach (var g in Engine.objects.Where(g => g.activeSelf))
        {
            var health = g.GetComponent<CharacterController>()?.health ?? g.GetComponent<Asteroid>()?.health ?? g.GetComponent<EnemySatellite>()?.health;
            var p = g.transform.position;
            Console.WriteLine($"  {g.name} {g.tag} ({p.x:0.00}, {p.y:0.00}) {g.transform.rotation.eulerAngles.z:0}°{(health == null ? "" : $" health={health}")}");
        }
        foreach (var (color, center, radius) in Gizmos.drawn)
            Console.WriteLine($"  gizmo {color} ({center.x:0.00}, {center.y:0.00}) r={radius}");
    }

    static void Intro()
    {
        MainCamera();
        var controls = new GameObject("Controls");
        controls.SetActive(false);
        var pyramid = new GameObject("Pyramid");
        pyramid.AddComponent<SpriteRenderer>();
        pyramid.AddComponent<Rigidbody2D>();
        pyramid.AddComponent<IntroScript>().controls = controls;
    }

    /// <summary>
    /// Prefabs are inactive bodies at the origin: the engine skips inactive objects, so scripts and
    /// physics run only in the clones Instantiate makes. Rocket and laser are triggers; the other
    /// bodies collide.
    /// </summary>
    static void TestZallelio()
    {
        var bullet = Prefab("Bullet", "Bullet", 0.1f, false);
        bullet.AddComponent<Mover>();
        var rocket = Prefab("Rocket", "Bullet", 0.2f, true);
        rocket.AddComponent<Rocket>();
        rocket.AddComponent<Animator>();
        rocket.AddComponent<AudioSource>();
        var laser = Prefab("Laser", "EnemyBullet", 0.1f, true);
        laser.AddComponent<EnemyLaserMover>();
        var satellite = Prefab("Satellite", "Enemy", 0.5f, false);
        satellite.AddComponent<EnemySatellite>().laser = laser;
        satellite.AddComponent<Animator>();
        satellite.AddComponent<AudioSource>();
        var small = Prefab("SmallAsteroid", "Asteroid", 0.5f, false);
        small.AddComponent<Asteroid>();
        small.AddComponent<Animator>();
        var cats = new[] { Prefab("Cat1", "Bullet", 0.2f, false), Prefab("Cat2", "Bullet", 0.2f, false) };
        foreach (var cat in cats)
        {
            cat.AddComponent<Mover>();
            cat.AddComponent<CatsAttack>();
        }

        var ship = Body("Ship", "Player", 0.5f, false, 0, 0).AddComponent<CharacterController>();
        ship.gameObject.AddComponent<Animator>();
        ship.colorDamage = new CharacterController.ColorRGB { H = 0, S = 1, V = 1 };
        ship.colorLowHealth = new CharacterController.ColorRGB { H = 255, S = 128, V = 0 };
        ship.rocket = rocket;
        ship.rocketFireRate = 1;
        ship.cursorTexture = new Texture2D();
        ship.image = new GameObject("HUD").AddComponent<Image>();
        ship.bullet = bullet;
        ship.bulletFireRate = 0.2f;
        ship.spawn1 = Point(ship.gameObject, -0.4f, 0.3f);
        ship.spawn2 = Point(ship.gameObject, 0.4f, 0.3f);
        ship.spawn3 = Point(ship.gameObject, 0, 0.6f);
        ship.cats = cats;
        ship.catsReloadTime = 1;
        // The camera is a child of the ship at its centre, so it follows and turns with the ship,
        // and screen points map around the ship.
        MainCamera().transform.SetParent(ship.transform);

        var spawner = new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
        spawner.enemies = new[] { satellite, small };
        spawner.minSpawnRadius = 8;
        spawner.maxSpawnRadius = 12;
        spawner.waves = new[] { new EnemySpawner.Wave(), new EnemySpawner.Wave() };

        var asteroid = Body("Asteroid", "Asteroid", 1.5f, false, 0, 6).AddComponent<Asteroid>();
        asteroid.gameObject.AddComponent<Animator>();
        asteroid.isBig = true;
        // All four pieces come from the same small asteroid prefab, placed at four child points on
        // the diagonals, each about 1 unit from the centre.
        asteroid.ast1 = asteroid.ast2 = asteroid.ast3 = asteroid.ast4 = small;
        asteroid.spawn1 = Point(asteroid.gameObject, -0.7f, 0.7f);
        asteroid.spawn2 = Point(asteroid.gameObject, 0.7f, 0.7f);
        asteroid.spawn3 = Point(asteroid.gameObject, -0.7f, -0.7f);
        asteroid.spawn4 = Point(asteroid.gameObject, 0.7f, -0.7f);
        Body("Planet", "Untagged", 3, false, -10, -8).AddComponent<Planet>();
    }

    static void PlayerScene()
    {
        MainCamera();
        var bullet = Prefab("Bullet", "Bullet", 0.1f, false);
        bullet.AddComponent<Mover>();
        var player = Body("Ship", "Player", 0.5f, false, 0, -3).AddComponent<Player>();
        player.boundary = new Boundary { xMin = -6, xMax = 6, yMin = -4, yMax = 4 };
        player.bullet = bullet;
        player.shotSpawn = Point(player.gameObject, 0, 0.6f);
        player.fireRate = 0.25f;
        var asteroid = Body("Asteroid", "Asteroid", 1, false, 0, 2);
        asteroid.AddComponent<Asteroid>();
        asteroid.AddComponent<Animator>();
    }

    static Camera MainCamera() => new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

    /// <summary>
    /// Every body gets a sprite renderer, which the engine checks against the camera view, a
    /// rigidbody moved each physics step, and a circle collider of the given radius.
    /// </summary>
    static GameObject Body(string name, string tag, float radius, bool trigger, float x, float y)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<Rigidbody2D>();
        var collider = g.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return g;
    }

    static GameObject Prefab(string name, string tag, float radius, bool trigger)
    {
        var g = Body(name, tag, radius, trigger, 0, 0);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Parenting comes before localPosition, so the offset is in the parent's frame: (0, 0.6) on
    /// the Player ship at (0, -3) gives the world point (0, -2.4) and keeps that offset as the ship
    /// moves.
    /// </summary>
    static Transform Point(GameObject parent, float x, float y)
    {
        var t = new GameObject(parent.name + "Spawn").transform;
        t.SetParent(parent.transform);
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }
}
