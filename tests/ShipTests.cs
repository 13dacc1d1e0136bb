/*
 * Plays scenes through typed input lines and checks ship and intro behaviour against the clock.
 * Each Run advances the given seconds at 50 frames a second, and the asserts pin down speeds,
 * angles, volley counts and timings.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShipTests
{
    [Fact]
    public void IntroPushesPyramidShowsControlsAndOnlyThenLoadsTheGameOnAKey()
    {
        Play.Begin("Intro");
        var pyramid = Play.Find<Rigidbody2D>("Pyramid");
        Play.Run("1.9");
        Assert.Equal(0, pyramid.position.y);
        Play.Run("0.5");
        Assert.True(pyramid.position.y > 0);
        // x held over both lines counts as a single press. It is made in the first frame of the
        // 7.5 s run, while the controls are still hidden, so the scene must not change yet.
        Play.Run("7.5 x");
        Play.Run("0.02 x");
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Play.Run("0.2");
        Assert.True(Play.Find<IntroScript>().controls.activeSelf);
        Play.Run("0.02 x");
        Assert.Equal("TestZallelio", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ShipMovesForwardAtMinOrInputSpeedTurnsWithDAndSetsTheCursor()
    {
        var ship = Play.Game();
        Play.Run("1");
        Assert.Equal(1, ship.transform.position.y, 3);
        Play.Run("1 Vertical=0.5");
        // With no input the ship covers 1 unit a second; Vertical=0.5 then adds 2.5 units in one
        // second, reaching 3.5.
        Assert.Equal(3.5, ship.transform.position.y, 3);
        Play.Run("0.5 d");
        // Half a second of d turns the ship from 0 to 310 degrees, which is 50 degrees clockwise.
        Assert.Equal(310, Play.Angle(ship), 1);
        Assert.Same(ship.cursorTexture, Cursor.texture);
        Assert.Equal(CursorMode.ForceSoftware, Cursor.mode);
    }

    [Fact]
    public void GunsFireFannedVolleysAtTheirRateAndPauseToReload()
    {
        Play.Game();
        // A huge view keeps every bullet on screen, so none gets OnBecameInvisible while they are
        // counted.
        Camera.main.orthographicSize = 1000;
        Play.Run("0.1 Fire1");
        Assert.Equal(new[] { 0.0, 30, 330 }, Play.Clones("Bullet").Select(b => System.Math.Round(Play.Angle(b.transform))).OrderBy(a => a));
        Play.Run("0.82 Fire1");
        // 15 bullets make five volleys of three. The next 0.9 s adds none, and the last 0.2 s adds
        // one more volley.
        Assert.Equal(15, Play.Clones("Bullet").Length);
        Play.Run("0.9 Fire1");
        Assert.Equal(15, Play.Clones("Bullet").Length);
        Play.Run("0.2 Fire1");
        Assert.Equal(18, Play.Clones("Bullet").Length);
    }

    [Fact]
    public void RocketFliesAtItsRateToTheMousePointAndExplodes()
    {
        Play.Game();
        // Screen point 400,450 lies half the 5-unit view height above the camera's centre, which
        // puts it 2.5 units ahead of the unturned ship.
        Play.Run("0.5 Fire2 mouse=400,450");
        var rocket = Assert.Single(Play.Clones("Rocket"));
        Play.Run("0.5");
        Assert.Equal("Die", rocket.GetComponent<Animator>().trigger);
        Assert.Equal(0, rocket.transform.position.x, 3);
        Assert.InRange(rocket.transform.position.y, 2.41f, 2.53f);
    }

    [Fact]
    public void CatBurstWaitsForItsCooldownAndBlocksGunsAndRocketsWhileItRuns()
    {
        var ship = Play.Game();
        Camera.main.orthographicSize = 1000;
        int Cats() => Play.Clones("Cat1").Length + Play.Clones("Cat2").Length;
        Play.Run("0.3 Jump");
        Assert.Equal(0, Cats());
        Assert.False(ship.image.enabled);
        Play.Run("0.8");
        Assert.True(ship.image.enabled);
        Play.Run("0.02 Jump");
        Play.Run("1 Fire1 Fire2");
        Assert.InRange(Cats(), 5, 6);
        Assert.Empty(Play.Clones("Bullet"));
        Assert.Empty(Play.Clones("Rocket"));
        Play.Run("5.5");
        Assert.Equal(30, Cats());
        Assert.False(ship.image.enabled);
        Play.Run("1");
        Assert.True(ship.image.enabled);
    }

    [Fact]
    public void DamageTintsTheShipLowHealthKeepsItsTintAndDeathReloadsTheScene()
    {
        var ship = Play.Game();
        var sprite = ship.GetComponent<SpriteRenderer>();
        Play.Run("0.02");
        // 20 damage gives red for less than 1.1 s, 60 more gives the low-health tint, the next 20
        // sets Die, and a fifth hit leaves health at 0, not below.
        ship.DoDamage(20);
        Assert.Equal(Color.red, sprite.color);
        Play.Run("1.1");
        Assert.Equal(Color.white, sprite.color);
        ship.DoDamage(60);
        Play.Run("2");
        Assert.Equal(new Color(1, 128 / 255f, 0), sprite.color);
        ship.DoDamage(20);
        Assert.Equal("Die", ship.GetComponent<Animator>().trigger);
        var place = ship.transform.position;
        ship.DoDamage(20);
        Play.Run("1 Fire1");
        Assert.Equal(0, ship.health);
        Assert.Equal(place, ship.transform.position);
        Assert.Empty(Play.Clones("Bullet"));
        // The reload comes between 4.9 and 5.1 s after the killing hit and brings a new ship with
        // 100 health.
        Play.Run("3.9");
        Assert.Same(ship, Play.Find<CharacterController>());
        Play.Run("0.2");
        Assert.Equal(100, Play.Find<CharacterController>().health);
        Assert.NotSame(ship, Play.Find<CharacterController>());
    }
}
