/*
 * Drives the main camera's follow, slope, zoom, shake and death-zoom behaviour frame by frame and
 * checks where the camera ends up and how large its view is. Each test starts from TestWorld.Fresh
 * and builds the camera at z −10 with orthographic size 3.2 and aspect 1.5. Most tests also place
 * a gravity-free character 101 in a room made active through GameController and RoomLoader, then
 * call SetCameraFollow. The expected values come from those two constants: the view reaches kSize
 * above and below the camera, and kSize × kAspect to each side.
 */
using UnityEngine;
using Xunit;

// The main camera's components on the stand-in's frame loop. The camera object is built as the
// first scene holds it (Camera tagged MainCamera with its AudioListener and AudioSource), the
// character and the room from their prefabs.
public class CameraTests
{
    /// <summary>
    /// Half the view's height in world units. Expected positions add or subtract it to put an edge
    /// of the view on a room limit.
    /// </summary>
    const float kSize = 3.2f;
    /// <summary>
    /// Width over height, so the view's half-width is 3.2 × 1.5 = 4.8.
    /// </summary>
    const float kAspect = 1.5f;

    static Camera BuildCamera()
    {
        Camera camera = TestWorld.BuildCamera();
        // z −10 puts the camera in front of the scene at z 0; the first test expects z to still be
        // −10 after following.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.orthographicSize = kSize;
        camera.aspect = kAspect;
        return camera;
    }

    // one that no gravity pulls down
    static CharacterBase BuildCharacter()
    {
        CharacterBase character = TestWorld.Character(101);
        // With a gravity scale of zero the character stays where the test puts it, so the camera's
        // expected position depends only on the positions the test sets.
        character.GetComponent<Rigidbody2D>().gravityScale = 0f;
        return character;
    }

    // the umbrella room: a falling room, whose camera follows the character down; and the kitchen,
    // which does not scroll
    const int kFallingRoom = 1;
    const int kRoom = 12;

    /// <summary>
    /// Registers the character with GameController, then makes the room active through RoomLoader.
    /// No frame runs in here.
    /// </summary>
    static GameController StartRunIn(Room room, CharacterBase character)
    {
        GameController gc = SingletonBehaviour<GameController>.Instance();
        gc.SetCharacter(character);
        SingletonBehaviour<RoomLoader>.Instance().SetActiveRoom(room);
        return gc;
    }

    [Fact]
    public void FollowsTheRunningCharacterInsideTheRoomLimits()
    {
        TestWorld.Fresh();
        Camera camera = BuildCamera();
        CharacterBase character = BuildCharacter();
        Room room = TestWorld.Room<RoomBase>(kFallingRoom);
        // Read before the run starts; this is the upper limit the camera's view must not pass in
        // this room.
        float top = room.GetCameraMaxPosition().y;
        GameController gc = StartRunIn(room, character);
        FrameLoop.Step();

        gc.SetCameraFollow();
        // SetCameraFollow is expected to leave a CameraFollow component on the camera.
        Assert.NotNull(camera.GetComponent<CameraFollow>());

        // the character runs right and climbs far above the room's top (carried, as on a lift)
        character.CRigidbody.isKinematic = true;
        Vector3 start = character.transform.position;
        for (int i = 1; i <= 250; i++)
        {
            // runs for 150 frames, then stands at the top
            int step = Mathf.Min(i, 150);
            // Frame i puts the character at start + (0.1·s, 0.1·s) with s = min(i, 150). From
            // frame 150 on it stays 15 right and 15 up, which leaves the camera 100 frames to
            // settle.
            character.transform.position = start + new Vector3(0.1f * step, 0.1f * step, 0f);
            FrameLoop.Step();
            // The view reaches 3.2 above the camera, so this keeps the view's top edge at or below
            // the room's upper limit on every frame; 0.001 allows for float rounding.
            Assert.True(camera.transform.position.y <= top - kSize + 0.001f);
        }

        Vector3 position = camera.transform.position;
        // The camera is expected to lead the character by an eighth of the view's half-width:
        // 0.125 × 3.2 × 1.5 = 0.6 to the right, checked to one decimal.
        Assert.Equal(character.transform.position.x + 0.125f * kSize * kAspect, position.x, 1);
        // The camera is held at the limit, 3.2 below the top, even though the character is 15
        // higher.
        Assert.Equal(top - kSize, position.y, 2);
        Assert.Equal(-10f, position.z, 3);
    }

    [Fact]
    public void StaysLowInARoomThatDoesNotScroll()
    {
        TestWorld.Fresh();
        Camera camera = BuildCamera();
        CharacterBase character = BuildCharacter();
        Room room = TestWorld.Room<RoomBase>(kRoom);
        GameController gc = StartRunIn(room, character);
        FrameLoop.Step();
        gc.SetCameraFollow();

        // y 5 lifts the character well above its start; the expected height below does not depend
        // on it.
        character.transform.position = new Vector3(0f, 5f, 0f);
        FrameLoop.Run(2f);

        // inside the limits the camera keeps its height; below them it is brought up to them
        Assert.Equal(room.GetCameraMinPosition().y + kSize, camera.transform.position.y, 2);
    }

    [Fact]
    public void SlopeTriggerLeadsTheCameraUntilTheNextRoomHandsItBack()
    {
        TestWorld.Fresh();
        Camera camera = BuildCamera();
        CharacterBase character = BuildCharacter();
        GameController gc = StartRunIn(TestWorld.Room<RoomBase>(kFallingRoom), character);
        character.CRigidbody.isKinematic = true;
        GameObject trigger = new GameObject("CameraSlope");
        trigger.transform.position = new Vector3(50f, 0f, 0f);
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        TriggerToCameraFixedEulerAngleZ slope = trigger.AddComponent<TriggerToCameraFixedEulerAngleZ>();
        // The tangent of 45 degrees is 1, which is why the expected x and y below are the same
        // value, 4.
        TestWorld.SetField(slope, "m_eulerAngleZ", 45f);
        // With this ratio the test expects the camera's x to match the character's x of 4, with no
        // lead added as in the first test.
        TestWorld.SetField(slope, "m_ratioX", CameraFixedRatio.zero);
        FrameLoop.Step();
        gc.SetCameraFollow();

        // past the trigger the camera climbs the 45 degree slope from it, whatever the character's height
        TestWorld.Meet(trigger, character);
        character.transform.position = new Vector3(4f, 0f, 0f);
        FrameLoop.Step();
        Assert.Equal(4f, camera.transform.position.x, 2);
        Assert.Equal(4f, camera.transform.position.y, 2);

        // entering the next room follows the character again
        gc.SetCameraFollow();
        FrameLoop.Run(3f);
        // After three seconds the camera's height is expected back on the character's, to one
        // decimal.
        Assert.Equal(character.transform.position.y, camera.transform.position.y, 1);
    }

    [Fact]
    public void ShakeOfBrokenGlassMovesTheCameraAndSettles()
    {
        TestWorld.Fresh();
        Camera camera = BuildCamera();
        // CameraFollow is added directly, with no GameController, room or character, so only the
        // shake can move the camera.
        camera.gameObject.AddComponent<CameraFollow>();
        // The shake must start from this point and come back to it.
        Vector3 origin = camera.transform.position;

        GameObject glass = new GameObject("Glass");
        GameObject vfx = new GameObject("Vfx");
        vfx.transform.SetParent(glass.transform);
        GalssBroken broken = glass.AddComponent<GalssBroken>();
        TestWorld.SetField(broken, "m_vfx", vfx.AddComponent<ParticleSystem>());
        TestWorld.SetField(broken, "m_audioSource", glass.AddComponent<AudioSource>());
        glass.AddComponent<BoxCollider2D>().isTrigger = true;

        // a character's body reaches the glass
        GameObject player = new GameObject("Body");
        player.tag = "Player";
        // The glass and the body are both left at the world origin, where new objects start, so
        // their colliders overlap from the first step.
        player.AddComponent<Rigidbody2D>().isKinematic = true;
        player.AddComponent<BoxCollider2D>();
        float moved = 0f;
        for (int i = 0; i < 10; i++)
        {
            FrameLoop.Step();
            // Keeps the largest offset seen over ten frames. A shake swings back and forth, so a
            // single frame could catch the camera near its origin.
            moved = Mathf.Max(moved, (camera.transform.position - origin).magnitude);
        }
        Assert.True(moved > 0.01f);

        FrameLoop.Run(1f);
        // One more second and the camera is back within 0.0001 of where it began.
        Assert.True((camera.transform.position - origin).magnitude < 0.0001f);
    }

    [Fact]
    public void DyingEffectZoomsInOnTheCharacter()
    {
        TestWorld.Fresh();
        Camera camera = BuildCamera();
        camera.gameObject.AddComponent<CameraFollow>();
        camera.gameObject.AddComponent<CameraZoom>();
        CharacterBase character = BuildCharacter();
        character.transform.position = new Vector3(3f, 1f, 0f);
        GameController gc = StartRunIn(TestWorld.Room<RoomBase>(kFallingRoom), character);

        GameObject configs = Singleton<GameManager>.Instance().GetConfigsCenter();
        cfgDeathEffects effects = configs.GetComponent<cfgDeathEffects>() ?? configs.AddComponent<cfgDeathEffects>();
        cfgDeathEffects.sDeathEffectParams spike = new cfgDeathEffects.sDeathEffectParams();
        spike.death = CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE;
        spike.zoomin = true;
        spike.zoominDelay = 0.2f;
        spike.zoominRatio = 0.5f;
        spike.zoominSpeed = 5f;
        spike.followCharacter = true;
        // Only the spike entry is in the array, so spike deaths are the only cause set up with a
        // zoom here.
        effects.DeathEffectParams = new[] { spike };
        FrameLoop.Step();

        gc.StartCharacterDyingEffect(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SPIKE);
        FrameLoop.Run(0.1f);
        // 0.1 s is still before zoominDelay (0.2 s), so the size has not changed from 3.2.
        Assert.Equal(kSize, camera.orthographicSize, 3);

        FrameLoop.Run(3f);
        // After three seconds the size is 3.2 × zoominRatio 0.5 = 1.6. With followCharacter set,
        // the camera is centred on the character at (3, 1), checked to one decimal.
        Assert.Equal(kSize * 0.5f, camera.orthographicSize, 2);
        Assert.Equal(3f, camera.transform.position.x, 1);
        Assert.Equal(1f, camera.transform.position.y, 1);

        // the revive's reset gives the camera back its size
        camera.GetComponent<CameraZoom>().Reset();
        // Reset puts the size back at once, with no frame stepped.
        Assert.Equal(kSize, camera.orthographicSize, 3);
    }

    [Fact]
    public void ZoomTriggerChangesTheSizeAndTheResetRestoresIt()
    {
        TestWorld.Fresh();
        Camera camera = BuildCamera();
        camera.gameObject.AddComponent<CameraFollow>();
        CharacterBase character = BuildCharacter();
        GameController gc = StartRunIn(TestWorld.Room<RoomBase>(kFallingRoom), character);

        GameObject trigger = new GameObject("ZoomOut");
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        trigger.AddComponent<TriggerToZoomout>();
        TestWorld.Meet(trigger, character);

        // the character leaves the trigger
        trigger.transform.position = new Vector3(0f, 100f, 0f);
        FrameLoop.Run(3f);
        // 4.8 is 1.5 times the starting 3.2, and the size stays there after the character has left
        // the trigger.
        Assert.Equal(4.8f, camera.orthographicSize, 2);

        // a new run resets the camera
        gc.Init();
        // Init alone brings the size back to 3.2, without a frame.
        Assert.Equal(kSize, camera.orthographicSize, 3);
    }
}
