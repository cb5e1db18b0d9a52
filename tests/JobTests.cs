/*
 * Plays the example's scene the way Main does, one Game.Frame call of 0.02 s per input line, then
 * reads positions, rotations, counts and texts straight off the objects Game.Build made. The
 * constructor rebuilds that scene for every test, since Build clears it and replaces Game's static
 * fields. Objects that appear during a frame run Start and Update only from the next frame on,
 * because RunFrame lists the behaviours before calling any, so a test can change a fresh clone's
 * fields before it first runs.
 */
using MathF = System.MathF;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, through the example's own scene, with the branches behind them.
// Random is seeded, and the generator adds only what a test asks for.
public class JobTests
{
    readonly MapGenerator generator;

    public JobTests()
    {
        Game.Build();
        Random.InitState(1);
        generator = Game.generator.GetComponent<MapGenerator>();
        generator.terrains = 0;
        generator.enemies = 0;
    }

    static Vector3 PlayerAt => Game.player.transform.position;
    static Player PlayerOf(GameObject body) => body.GetComponent<Player>();
    static Vector3 Look => Game.camera.transform.localRotation * Vector3.forward;

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Game.Frame("");
    }

    // One enemy clone, started in the next frame; it walks and shoots only when asked.
    GameObject Enemy(bool walks = false, bool shoots = false)
    {
        // The clone appears after this frame's behaviour list was taken, so the flags set below
        // hold from its first run; Single works because the prefab is out of the scene.
        generator.enemies = 1;
        Game.Frame("");
        GameObject bot = Scene.objects.Single(o => o.name == "Enemy");
        bot.GetComponent<EnemyMovement>().enabled = walks;
        bot.GetComponent<EnemyShooter>().enabled = shoots;
        return bot;
    }

    [Fact]
    public void J1_KeysWalkAlongThePlayersRightAndForward()
    {
        // J4 shows 2 degrees a unit, so 45 turns the body 90 degrees: forward becomes +x and right
        // -z, and one frame along both moves .2 each way.
        Game.Frame("MouseX=45");
        Game.Frame("Horizontal=1 Vertical=1");
        Assert.Equal(.2, PlayerAt.x, .001);
        Assert.Equal(-.2, PlayerAt.z, .001);
        Assert.Equal(1, PlayerAt.y, .001);
    }

    [Fact]
    public void J2_AJumpRisesJumpHeightAndLandsAgain()
    {
        PlayerMovement movement = Game.player.GetComponent<PlayerMovement>();
        Game.Frame("Jump");
        // At 10 per second squared, the pull the next test shows as .2 in one frame, 7.07 up rises
        // 7.07² / 20 = 2.5, from y 1 to the expected top of 3.5.
        Assert.Equal(7.07, movement.velocity.y, .01);
        float top = 0;
        for (int i = 0; i < 100; i++, top = MathF.Max(top, PlayerAt.y)) Game.Frame("");
        Assert.Equal(3.5, top, .1);
        Assert.True(movement.isGrounded);
        Assert.Equal(1, PlayerAt.y, .25);
    }

    [Fact]
    public void J2_JumpInTheAirDoesNothing()
    {
        Game.player.transform.position = new Vector3(0, 10, 0);
        Game.Frame("Jump");
        // One frame of that pull, 10 × .02, and no jump speed, since the body starts in the air.
        Assert.Equal(-.2, Game.player.GetComponent<PlayerMovement>().velocity.y, .001);
    }

    [Fact]
    public void J3_EachFingersSwipeWalksAndKeysGoBeforeTheFirstFinger()
    {
        Game.Frame("Touch=Began,0,0 Touch=Began,0,0");
        // Finger 0 swipes up and finger 1 right; as RulesTests shows, vertical counts 1 and
        // horizontal .25, so at .2 a frame z gains .2 and x .05.
        Game.Frame("Touch=Moved,0,100 Touch=Moved,100,0");
        Assert.Equal(.05, PlayerAt.x, .001);
        Assert.Equal(.2, PlayerAt.z, .001);
        // The keys take the first finger's place, so z loses .2 though that finger still swipes
        // up, while the second finger adds .05 to x again.
        Game.Frame("Vertical=-1 Touch=Moved,0,100 Touch=Moved,100,0");
        Assert.Equal(.1, PlayerAt.x, .001);
        Assert.Equal(0, PlayerAt.z, .001);
    }

    [Fact]
    public void J4_TheMouseTurnsTheBodyPitchesTheCameraAndTheRightButtonZooms()
    {
        Camera camera = Game.camera.GetComponent<Camera>();
        // One unit is 2 degrees for both turn and pitch, and the right button narrows the view
        // from 60 to 20 until it is released.
        Game.Frame("MouseX=1 MouseY=1 Mouse1Down");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(MathF.Sin(2 * MathF.PI / 180), Game.player.transform.forward.x, .001);
        Assert.Equal(0, Game.player.transform.forward.y, .001);
        Assert.Equal(MathF.Sin(2 * MathF.PI / 180), Look.y, .001);
        Assert.Equal(20, camera.fieldOfView, .001);
        Game.Frame("Mouse1Up");
        Assert.Equal(60, camera.fieldOfView, .001);
    }

    [Fact]
    public void J4_PitchStopsAtFortyFiveDownAndNinetyUp()
    {
        // -100 asks for 200 degrees down and stops at 45, giving -√.5; 200 from there passes 90 up
        // and stops, giving 1.
        Game.Frame("MouseY=-100");
        Assert.Equal(-MathF.Sqrt(.5f), Look.y, .001);
        Game.Frame("MouseY=200");
        Assert.Equal(1, Look.y, .001);
    }

    [Fact]
    public void J5_Fire1MakesARedQuarterSphereAtTheGunFacingItsWay()
    {
        Game.player.GetComponent<PlayerShooter>().bullets = 1;
        Game.Frame("MouseY=10");
        Game.Frame("Fire1");
        Transform bullet = Scene.objects.Single(o => o.name == "Sphere").transform;
        Transform gun = Game.player.GetComponent<PlayerShooter>().gun;
        Assert.Equal(0, (bullet.position - gun.position).magnitude, .001);
        Assert.Equal(0, (bullet.forward - gun.forward).magnitude, .001);
        Assert.Equal(.25, bullet.localScale.x, .001);
        Assert.Equal(Color.red, bullet.GetComponent<Renderer>().material.color);
        Assert.Same(PlayerOf(Game.player), bullet.GetComponent<BulletMovement>().player);
        // With the one bullet spent, this Fire1 adds none, so the first sphere is still the only
        // one.
        Game.Frame("Fire1");
        Assert.Equal(1, Game.Count("Sphere"));
    }

    [Fact]
    public void J6_ABulletFliesForwardAndDamagesAPlayerWithinRange()
    {
        GameObject bot = Enemy();
        Game.Frame("Fire1");
        // The gun is at z .8; the bullet's first Update comes in this later frame and carries it
        // one unit to 1.8.
        Game.Frame("");
        Assert.Equal(1.8, Scene.objects.Single(o => o.name == "Sphere").transform.position.z, .001);
        // Thirty more units take it to z 31.8, through the enemy's box from 29.5 to 30.5; the 75
        // left means a hit of 25.
        Frames(30);
        Assert.Equal(75, PlayerOf(bot).health);
        Assert.Equal(0, Game.Count("Sphere"));
    }

    [Fact]
    public void J6_ABulletIsGoneAfterItsScopeAndHarmsNoPlayerBeyondRange()
    {
        GameObject bot = Enemy();
        bot.transform.position = new Vector3(0, 1, 55);
        Game.Frame("Fire1");
        // At one unit a frame the bullet is at z 48.8 here and no further than 51.8 when gone,
        // short of the enemy's box, which begins at 54.5.
        Frames(48);
        Assert.Equal(1, Game.Count("Sphere"));
        Frames(3);
        Assert.Equal(0, Game.Count("Sphere"));
        Assert.Equal(100, PlayerOf(bot).health);
    }

    [Fact]
    public void J7_AKillRespawnsTheVictimHighWithFullHealthAndScoresTheKiller()
    {
        GameObject bot = Enemy();
        Game.Frame("Fire1");
        PlayerOf(bot).health = 25;
        Frames(30);
        Assert.Equal(100, PlayerOf(bot).health);
        Assert.Equal(50, bot.transform.position.y, .001);
        Assert.Equal("1", PlayerOf(Game.player).scoreGUI.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void J8_FallingBelowSafeDepthRespawnsThePlayer()
    {
        // A frame first, so that each Start has run before the test sets its values.
        Game.Frame("");
        Game.player.transform.position = new Vector3(0, -26, 0);
        PlayerOf(Game.player).health = 40;
        Game.Frame("");
        Assert.True(PlayerAt.y > 49);
        Assert.Equal(100, PlayerOf(Game.player).health);
    }

    [Fact]
    public void J9_TheHealthTextShowsThePlayersHealth()
    {
        Game.Frame("");
        PlayerOf(Game.player).health = 40;
        Game.Frame("");
        Assert.Equal("40", Game.health.GetComponent<Text>().text);
    }

    [Fact]
    public void J10_AnEnemyWalksAlongItsForwardAndJumpsNowAndThen()
    {
        GameObject bot = Enemy(walks: true);
        Game.Frame("");
        Assert.Equal(30.2, bot.transform.position.z, .001);
        bot.GetComponent<EnemyMovement>().speed = 0;
        // With speed 0 only a jump lifts it: wait up to 600 frames for a rise past 1.1, then ten
        // more.
        for (int i = 0; i < 600 && bot.transform.position.y < 1.1; i++) Game.Frame("");
        Frames(10);
        Assert.True(bot.transform.position.y > 2);
    }

    [Fact]
    public void J11_AnEnemyFacesItsTargetAndFiresOnlyWhenItsRayMeetsAPlayer()
    {
        GameObject bot = Enemy(shoots: true);
        GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.transform.position = new Vector3(0, 1, 15);
        // The wall stands across the line from the enemy's gun to the player at y 1, between z
        // 14.5 and 15.5.
        wall.transform.localScale = new Vector3(10, 10, 1);
        Frames(200);
        Assert.Equal(-1, bot.transform.forward.z, .001);
        Assert.Equal(0, Game.Count("Sphere"));
        Object.Destroy(wall);
        for (int i = 0; i < 400 && Game.Count("Sphere") == 0; i++) Game.Frame("");
        Assert.Same(PlayerOf(bot), Scene.objects.Single(o => o.name == "Sphere").GetComponent<BulletMovement>().player);
    }

    [Fact]
    public void J12_TheGeneratorScattersGroundCubesAndClonesTheEnemyWithItsOwnParts()
    {
        generator.terrains = 10;
        generator.enemies = 10;
        Game.Frame("");
        var terrain = Scene.objects.Where(o => o.name == "Terrain").ToList();
        Assert.Equal(10, terrain.Count);
        Assert.All(terrain, block =>
        {
            Assert.Equal(LayerMask.NameToLayer("Ground"), block.layer);
            Assert.InRange(block.transform.position.x, -50, 50);
            Assert.InRange(block.transform.position.z, -50, 50);
            // An up axis with height above .49 means a tilt of less than about 61 degrees.
            Assert.True((block.transform.rotation * Vector3.up).y > .49f);
        });
        var enemies = Scene.objects.Where(o => o.name == "Enemy").ToList();
        Assert.Equal(10, enemies.Count);
        Assert.DoesNotContain(Game.enemy, Scene.objects);
        Assert.All(enemies, bot =>
        {
            EnemyShooter shooter = bot.GetComponent<EnemyShooter>();
            // Instantiate points each reference inside the enemy at the clone's own part, while
            // the target, outside it, stays the player.
            Assert.Same(bot.GetComponent<CharacterController>(), bot.GetComponent<EnemyMovement>().controller);
            Assert.Same(bot.transform, bot.GetComponent<EnemyMovement>().feet.parent);
            Assert.Same(bot.transform, shooter.gun.parent);
            Assert.Same(bot.transform, PlayerOf(bot).scoreGUI.parent);
            Assert.Same(Game.player.transform, shooter.target);
        });
    }
}
