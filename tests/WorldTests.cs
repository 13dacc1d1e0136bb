/*
 * Plays short scenes through the Play helper and checks how bullets, rockets, asteroids,
 * satellites, lasers, the wave spawner, the planet and the free ship behave. Each test starts a
 * scene, steps it with Play.Run and then checks health, velocity, angle, triggers and which clones
 * still exist. The numbers in these checks set the game's tuning, so a tuning change must update
 * them too.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Reads the Rigidbody2D velocity of whatever object the component belongs to, so transforms
    /// and behaviours can be passed in directly.
    /// </summary>
    static Vector2 Velocity(Component c) => c.GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void BulletsFlyAlongTheirUpHurtEnemiesAndAsteroidsAndGoAfterLeavingTheView()
    {
        Play.Game();
        var satellite = Play.Spawn("Satellite", 0, 3).GetComponent<EnemySatellite>();
        Play.Run("0.02 Fire1");
        Play.Run("0.3");
        Assert.Equal(50, satellite.health);
        Assert.Equal(50, Play.Find<Asteroid>("Asteroid").health);
        // Only the bullet with angle 0 is checked, because several bullets exist at this point; it
        // must move straight up at 30 units per second.
        Assert.Equal(new Vector2(0, 30), Velocity(Play.Clones("Bullet").Single(b => Play.Angle(b.transform) == 0).transform));
        Play.Run("0.6");
        // Three bullets still exist here and none after 0.4 seconds more, so bullets are removed
        // only after they have left the view, not when they hit something.
        Assert.Equal(3, Play.Clones("Bullet").Length);
        Play.Run("0.4");
        Assert.Empty(Play.Clones("Bullet"));
    }

    [Fact]
    public void RocketBlastHurtsAndPushesAllInRadiusButPlayerAndBulletsFallingOffWithDistance()
    {
        var ship = Play.Game();
        var rock = new GameObject("Rock");
        rock.transform.position = new Vector3(1, 4, 0);
        rock.AddComponent<CircleCollider2D>();
        var near = Play.Spawn("SmallAsteroid", 2, 4);
        var far = Play.Spawn("SmallAsteroid", -4, 4);
        var outside = Play.Spawn("SmallAsteroid", 5.4f, 4);
        // With its Mover turned off this bullet stays still, so any later velocity could only come
        // from the blast, which the blast must skip.
        var bullet = Play.Spawn("Bullet", 1, 3);
        bullet.GetComponent<Mover>().enabled = false;
        Play.Run("0.02 Fire2 mouse=400,540");
        Play.Run("1");
        var rocket = Assert.Single(Play.Clones("Rocket"));
        // The rocket stops at about y = 4, where the rock's collider is.
        Assert.InRange(rocket.transform.position.y, 3.9f, 4.03f);
        Assert.True(rocket.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Die", rocket.GetComponent<Animator>().trigger);
        Assert.Equal(20, near.GetComponent<Asteroid>().health);
        Assert.Equal(20, far.GetComponent<Asteroid>().health);
        // Both asteroids lose the same 20 health, but the push falls off with distance, so the
        // near one's rightward speed beats the far one's leftward speed.
        Assert.True(Velocity(near.transform).x > -Velocity(far.transform).x);
        Assert.True(Velocity(far.transform).x < 0);
        Assert.Equal(Vector2.zero, Velocity(outside.transform));
        Assert.Equal(100, ship.health);
        Assert.Equal(Vector2.zero, Velocity(ship));
        Assert.Equal(Vector2.zero, Velocity(bullet.transform));
        Play.Run("1");
        Assert.Empty(Play.Clones("Rocket"));
    }

    [Fact]
    public void RocketExplodesOnTouchingAnAsteroidBeforeItsTarget()
    {
        Play.Game();
        Play.Run("0.02 Fire2 mouse=400,600");
        Play.Run("1");
        var rocket = Assert.Single(Play.Clones("Rocket"));
        Assert.Equal("Die", rocket.GetComponent<Animator>().trigger);
        Assert.InRange(rocket.transform.position.y, 4.2f, 4.5f);
        Assert.Equal(20, Play.Find<Asteroid>("Asteroid").health);
    }

    [Fact]
    public void BigAsteroidSpinsDiesOnceStopsAndSplitsIntoFour()
    {
        Play.Game();
        var big = Play.Find<Asteroid>("Asteroid");
        Play.Run("1");
        // Taking min(a, 360 - a) accepts a spin in either direction; after one second the turn
        // must be about 10 to 49 degrees.
        Assert.InRange(Math.Min(Play.Angle(big), 360 - Play.Angle(big)), 9.9f, 49.1f);
        big.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
        big.DoDamage(60);
        Assert.Empty(Play.Clones("SmallAsteroid"));
        // The first 60 damage must not split the asteroid, and after three hits it is at -20, so
        // it starts with 160 health. It splits only when health falls to zero or below, and only
        // once.
        big.DoDamage(60);
        big.DoDamage(60);
        Assert.Equal(-20, big.health);
        Assert.Equal("Die", big.GetComponent<Animator>().trigger);
        Assert.False(big.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(4, Play.Clones("SmallAsteroid").Length);
        // The four small asteroids appear about one unit from the big one's centre.
        Assert.All(Play.Clones("SmallAsteroid"), s => Assert.InRange(Vector2.Distance(s.transform.position, big.transform.position), 0.9f, 1.1f));
        Play.Run("0.1");
        // The velocity set above must be cleared once the asteroid is dying.
        Assert.Equal(Vector2.zero, Velocity(big));
        Play.Run("1");
        Assert.DoesNotContain(big.gameObject, Engine.objects);
    }

    [Fact]
    public void SmallAsteroidDoesNotSplit()
    {
        Play.Game();
        var small = Play.Spawn("SmallAsteroid", 5, 0).GetComponent<Asteroid>();
        Play.Run("0.02");
        small.DoDamage(100);
        // After 1.1 seconds the dying small asteroid is gone and has left no smaller clones.
        Play.Run("1.1");
        Assert.Empty(Play.Clones("SmallAsteroid"));
    }

    [Fact]
    public void SatelliteTurnsToAndApproachesThePlayerThenDiesWithItsSound()
    {
        var ship = Play.Game();
        ship.minSpeed = 0;
        ship.health = 1000;
        var satellite = Play.Spawn("Satellite", 10, 0).GetComponent<EnemySatellite>();
        Play.Run("1");
        // Starting ten units away, the satellite closes to about five and stops. Its angle of 90
        // means it faces the player at the origin.
        Assert.InRange(satellite.transform.position.x, 4.7f, 5.01f);
        Assert.InRange(Play.Angle(satellite), 89.9f, 90.1f);
        satellite.DoDamage(100);
        Assert.Equal("Die", satellite.GetComponent<Animator>().trigger);
        Assert.True(satellite.GetComponent<AudioSource>().isPlaying);
        Assert.False(satellite.GetComponent<CircleCollider2D>().enabled);
        Play.Run("1.1");
        Assert.DoesNotContain(satellite.gameObject, Engine.objects);
    }

    [Fact]
    public void SatelliteInsideMinDistanceStaysAndFiresBurstsWithReloads()
    {
        var ship = Play.Game();
        ship.minSpeed = 0;
        ship.health = 1000;
        var satellite = Play.Spawn("Satellite", 3, 0, 90);
        Play.Run("2.3");
        Assert.Equal(3, satellite.transform.position.x);
        // At 50 damage per hit, as the laser test shows, 250 lost in 2.3 seconds is five hits in
        // one burst. No damage in the next 1.6 seconds is the reload, and the 50 lost after that
        // starts the next burst.
        Assert.Equal(750, ship.health);
        Play.Run("1.6");
        Assert.Equal(750, ship.health);
        Play.Run("0.6");
        Assert.Equal(700, ship.health);
    }

    [Fact]
    public void LaserHurtsThePlayerAndIsDestroyed()
    {
        var ship = Play.Game();
        ship.minSpeed = 0;
        var laser = Play.Spawn("Laser", 0, -3);
        Play.Run("0.2");
        // One laser hit takes the ship from 100 to 50 health.
        Assert.Equal(50, ship.health);
        Assert.DoesNotContain(laser, Engine.objects);
    }

    [Fact]
    public void SpawnerSpawnsWavesAroundThePlayerAndStopsAfterTheLast()
    {
        var log = new StringWriter();
        // Console output is captured so the spawner's "Next wave" log line can be checked.
        Console.SetOut(log);
        Play.Begin("Intro");
        Play.Run("10.2");
        Play.Run("0.02 x");
        var ship = Play.Find<CharacterController>();
        ship.minSpeed = 0;
        ship.health = 100000;
        GameObject[] Enemies() => Play.Clones("Satellite").Concat(Play.Clones("SmallAsteroid")).ToArray();
        Play.Run("0.02");
        var first = Assert.Single(Enemies()).transform.position;
        // The first enemy appears 8 to 11 units from the player on each axis, not next to it.
        Assert.InRange(Math.Abs(first.x), 8, 11);
        Assert.InRange(Math.Abs(first.y), 8, 11);
        Play.Run("4.9");
        Assert.Equal(5, Enemies().Length);
        // Five enemies arrive within about five seconds, and the next wave is only logged after
        // that.
        Assert.DoesNotContain("Next wave", log.ToString());
        Play.Run("0.2");
        Assert.Contains("Next wave: 1", log.ToString());
        Play.Run("5");
        Assert.Equal(10, Enemies().Length);
        Play.Run("5");
        // The count stays at 10, so after the last wave the spawner makes no more enemies.
        Assert.Equal(10, Enemies().Length);
    }

    [Fact]
    public void PlanetSpinsSlowlyAndDamageLeavesItWhole()
    {
        Play.Game();
        var planet = Play.Find<Planet>();
        Play.Run("1");
        // The same either-direction check as the asteroid, with a slower window of about 1 to 9
        // degrees per second.
        Assert.InRange(Math.Min(Play.Angle(planet), 360 - Play.Angle(planet)), 0.9f, 9.1f);
        // The damage is sent as a message, so the planet must take it without being removed.
        planet.SendMessage("DoDamage", 1000);
        Play.Run("1");
        Assert.Contains(planet.gameObject, Engine.objects);
    }

    [Fact]
    public void FreeShipMovesInsideItsBoundaryAimsAtTheMouseAndFiresAtItsRate()
    {
        Play.Begin("Player");
        var player = Play.Find<Player>();
        Play.Run("1 Horizontal=1 Vertical=1 mouse=400,600");
        // Holding both axes for one second brings the ship to about (6, 4).
        Assert.InRange(player.transform.position.x, 5.99f, 6.21f);
        Assert.InRange(player.transform.position.y, 3.99f, 4.21f);
        Assert.InRange(Play.Angle(player), 80, 81);
        Play.Run("0.1 Fire1");
        Play.Run("0.02");
        // The second press comes about 0.04 seconds after the first, so it is inside the fire
        // interval and no second bullet appears.
        Play.Run("0.02 Fire1");
        var bullet = Assert.Single(Play.Clones("Bullet"));
        Assert.InRange(Play.Angle(bullet.transform), 80, 81);
        Play.Run("0.2");
        Play.Run("0.02 Fire1");
        // About 0.2 seconds later the interval has passed, and the next press fires a second
        // bullet.
        Assert.Equal(2, Play.Clones("Bullet").Length);
    }

    [Fact]
    public void SpawnerAndRocketDrawTheirRadiiAsGizmos()
    {
        Play.Begin("TestZallelio");
        Play.Run("0.04 Fire2 mouse=400,450");
        var rocket = Assert.Single(Play.Clones("Rocket"));
        // The spawner draws red and green circles at the origin with radii 8 and 12, and the
        // rocket draws a white circle with its blast radius of 5.
        Assert.Contains((Color.red, Vector3.zero, 8f), Gizmos.drawn);
        Assert.Contains((Color.green, Vector3.zero, 12f), Gizmos.drawn);
        Assert.Contains((Color.white, rocket.transform.position, 5f), Gizmos.drawn);
    }
}
