/*
 * Plays the submarine game headlessly and checks its behaviour frame by frame. xUnit makes a new
 * GameTests for each test, so the constructor reloads the "Test" scene and builds the submarine
 * before every test. Program.Play takes a frame count and the inputs held during those frames.
 * Program.Place puts prefabs at world positions, and the asserts then read transforms, components
 * and session scores.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh scene with the example's submarine and plays frames through the
/// stand-in, as the example does.
/// </summary>
public class GameTests
{
    readonly PlayerControl submarine;
    readonly Hook hook;
    readonly Propeller propeller;

    public GameTests()
    {
        // Reloading the scene here clears objects and the Singleton instances left by the previous
        // test.
        SceneManager.LoadScene("Test");
        submarine = Program.Submarine();
        // The casts rely on the hook being parts[0] and the propeller parts[1]; if that order
        // differs, construction throws InvalidCastException and the test fails.
        hook = (Hook)submarine.parts[0];
        propeller = (Propeller)submarine.parts[1];
    }

    Transform Claw => hook.ClawObject.transform;

    // The claw rests 0.5 out from the hook.
    float Extension => Vector2.Distance(Claw.position, hook.transform.position) - 0.5f;

    /// <summary>
    /// Lists only the direct children, in sibling order, which is what the sector-name asserts
    /// compare against.
    /// </summary>
    static Transform[] Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();

    [Fact]
    public void PropellerPushesAlongItsNegativeUpWhileHeld()
    {
        Program.Play("1 Fire2");
        Sprite first = propeller.spriteRenderer.sprite;
        Program.Play("1 Fire2");
        // Two held frames must show different sprites, so the turning animation advances each
        // frame.
        Assert.NotSame(first, propeller.spriteRenderer.sprite);
        // The force of each frame's press moves the submarine from the next frame on: 30 frames here.
        Program.Play("29 Fire2");
        Vector2 velocity = submarine.GetComponent<Rigidbody2D>().velocity;
        // Only the thrust direction's x survives: the asserts expect no vertical velocity in this
        // scene.
        Assert.Equal(-propeller.transform.up.x * propeller.Acceleration * 0.5f, velocity.x, 3);
        Assert.Equal(0, velocity.y, 3);
        Assert.Contains(propeller.spriteRenderer.sprite, propeller.TurningSprites);
        Assert.Equal(10, propeller.BubbleParticleSystem.emissionRate);
        Assert.True(propeller.PropellerSound.isPlaying);

        // An empty input line releases Fire2; one frame is enough to go idle, stop the bubbles and
        // stop the sound.
        Program.Play("1");
        Assert.Same(propeller.IdleSprite, propeller.spriteRenderer.sprite);
        Assert.Equal(0, propeller.BubbleParticleSystem.emissionRate);
        Assert.False(propeller.PropellerSound.isPlaying);
    }

    [Fact]
    public void HookExtendsWhileHeldUpToMaxExtensionAndComesHomeWhenLetGo()
    {
        Program.Play("120 Fire1");
        Assert.Equal(hook.MaxExtension, Extension, 3);
        Program.Play("120");
        // After release the claw must come all the way back to its 0.5 rest distance, which makes
        // Extension zero.
        Assert.Equal(0, Extension, 3);

        // A wall off the Obstacle layer stops the claw without hooking it.
        Program.Place(Program.Obstacle(), 0, -3).layer = 0;
        Program.Play("120 Fire1");
        Assert.InRange(Extension, 1, 1.4f);
        // No SpringJoint2D means the wall was not grappled.
        Assert.Null(submarine.GetComponent<SpringJoint2D>());
    }

    [Fact]
    public void GrabbedCollectiblesScoreOnceForTheirPlayersWhenTheClawIsHome()
    {
        GameObject[] pearls =
        {
            Program.Place(Program.Collectible(PlayerControl.Player.ONE, 10), 0, -2.2f),
            Program.Place(Program.Collectible(PlayerControl.Player.ONE, 5), 0, -2.8f),
            Program.Place(Program.Collectible(PlayerControl.Player.TWO, 7), 0, -3.4f),
        };
        Program.Play("60 Fire1");
        Assert.All(pearls, pearl => Assert.Same(Claw, pearl.transform.parent));
        // Grabbing alone scores nothing; points are only added once the claw is home.
        Assert.Equal(new[] { 0, 0, 0 }, Singleton<SessionInfo>.instance.points);

        Program.Play("60");
        // Player ONE's pearls give 10 + 5 = 15 in slot 0, and player TWO's single pearl gives 7 in
        // slot 1.
        Assert.Equal(new[] { 15, 7, 0 }, Singleton<SessionInfo>.instance.points);
        // Destroyed Unity objects compare equal to null through Unity's overloaded ==, though the
        // C# reference is not null, so Assert.Null would not work here.
        Assert.All(pearls, pearl => Assert.True(pearl == null));
    }

    [Fact]
    public void ExtendedClawHooksAnObstacleAndLetsGoOnceTheSubmarineIsPulledIn()
    {
        GameObject nearby = Program.Place(Program.Obstacle(), 0, -1.2f);
        Program.Play("5");
        Assert.Null(submarine.GetComponent<SpringJoint2D>());
        // The close obstacle is removed so it cannot block the claw's path to the second one.
        Object.Destroy(nearby);

        Program.Place(Program.Obstacle(), 0, -3.5f);
        Program.Play("30 Fire1");
        Assert.NotNull(submarine.GetComponent<SpringJoint2D>());
        // While hooked, the claw is unparented, so it stays fixed in the world while the submarine
        // moves.
        Assert.Null(Claw.parent);
        Assert.True(hook.GrapplingFX.isPlaying);
        Vector3 pinned = Claw.position;
        Program.Play("10 Horizontal1=1");
        Assert.Equal(180, hook.transform.eulerAngles.z, 3);
        Assert.Equal(pinned, Claw.position);
        // The submarine is still farther away than SpringUnhookDistance, so the hook must not let
        // go yet.
        Assert.True(Vector2.Distance(submarine.transform.position, pinned) > hook.SpringUnhookDistance);

        Program.Play("60");
        Assert.Null(submarine.GetComponent<SpringJoint2D>());
        Assert.Same(hook.transform, Claw.parent);
        // Once released, the claw sits back at its 0.5 rest offset with no rotation.
        Assert.Equal(new Vector3(0, 0.5f, 0), Claw.localPosition);
        Assert.Equal(0, Claw.localEulerAngles.z);
    }

    [Fact]
    public void SticksTurnEachPlayersPartAndPartsWearTheirPlayersColour()
    {
        Program.Play("1 Horizontal2=1 Vertical2=1");
        Assert.Equal(submarine.playerColors[0], hook.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        Assert.Equal(submarine.playerColors[1], propeller.spriteRenderer.color);
        Assert.InRange(propeller.transform.eulerAngles.z, 1, 89);

        Program.Play("120 Horizontal2=1 Vertical2=1");
        // A stick input of (1, 1), normalised, gives about 0.707 on each axis of the propeller's
        // up.
        Assert.Equal(0.707f, propeller.transform.up.x, 2);
        Assert.Equal(0.707f, propeller.transform.up.y, 2);
        Assert.Equal(180, hook.transform.eulerAngles.z, 3);

        // With false, the part snaps straight to 30 degrees instead of turning towards it.
        propeller.RotatePart(30, false);
        Assert.Equal(30, propeller.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void CameraFollowsTheAverageOfItsTargetsWithinItsYLimitsAndZoomsToFitThem()
    {
        TrackMultiple track = Program.TrackingCamera(submarine.transform);
        Camera camera = track.GetComponent<Camera>();
        submarine.transform.position = new Vector3(4, 10, 0);
        Program.Play("300");
        Assert.Equal(4, camera.transform.position.x, 3);
        // The submarine's y of 10 lies above maximumY, so the camera settles at the limit.
        Assert.Equal(track.maximumY, camera.transform.position.y, 3);

        var other = new GameObject();
        other.transform.position = new Vector3(-30, 10, 0);
        track.toTrack.Add(other.transform);
        Program.Play("300");
        // The average of x = 4 and x = -30 is -13.
        Assert.Equal(-13, camera.transform.position.x, 3);
        // The targets are 34 apart, so the camera needs a half-width of 17; an orthographic
        // camera's half-width is orthographicSize × aspect, giving a size of 17 / aspect.
        Assert.Equal(17 / camera.aspect, camera.orthographicSize, 2);

        Object.Destroy(other);
        Program.Play("300");
        // The destroyed target drops out of the average, and the camera returns to the submarine.
        Assert.Equal(4, camera.transform.position.x, 3);

        // With nothing left to track the camera holds where it is.
        track.toTrack.Clear();
        Program.Play("1");
        Assert.Equal(4, camera.transform.position.x, 3);
    }

    [Fact]
    public void WorldFillsTheSectorsAroundTheSubmarineAndDeletesThoseLeftBehind()
    {
        WorldSpawner world = Program.World();
        Program.Play("1");
        // A submarine at x = 0 lies in sector 0, so sectors -1, 0 and 1 are spawned.
        Assert.Equal(new[] { "Sector -1", "Sector 0", "Sector 1" }, Children(world.transform).Select(t => t.gameObject.name));
        Transform[] items = Children(world.transform.GetChild(0));
        // Each sector holds obstacleCount obstacles, cloudCount clouds and two further children.
        Assert.Equal(world.obstacleCount + world.cloudCount + 2, items.Length);
        CollectibleCloud[] clouds = items.Select(t => t.GetComponent<CollectibleCloud>()).Where(c => c != null).ToArray();
        Assert.Equal(world.cloudCount, clouds.Length);
        Assert.All(clouds, cloud => Assert.Equal(cloud.count, cloud.transform.childCount));

        submarine.transform.position = new Vector3(3 * world.sectorDimensions.x, 0, 0);
        Program.Play("1");
        // At three sector widths, sectors -1 and 0 are deleted, sector 1 is kept, and sectors 2 to
        // 4 are added.
        Assert.Equal(new[] { "Sector 1", "Sector 2", "Sector 3", "Sector 4" }, Children(world.transform).Select(t => t.gameObject.name));
    }

    [Fact]
    public void RoundCountsDownEachSecondThenLoadsTheEndScene()
    {
        var clock = Program.Clock(2);
        Program.Play("1");
        Assert.Equal("0:02", clock.text);
        Program.Play("60");
        Assert.Equal("0:01", clock.text);
        Program.Play("59");
        // 1 + 60 + 59 = 120 frames have been played and the scene is still "Test"; the next frame
        // loads "End".
        Assert.Equal("Test", SceneManager.activeScene);

        Program.Play("1");
        Assert.Equal("End", SceneManager.activeScene);
        // Loading the new scene clears the PlayerControl singleton.
        Assert.Null(Singleton<PlayerControl>.instance);
    }
}
