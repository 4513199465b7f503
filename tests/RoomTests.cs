using System;
using UnityEngine;
using Xunit;

// Rooms through their prefabs in the start's scene, on the stand-in's frame loop with its contacts:
// the run from the main room through the doors, each room kind's control and its hazard's kill,
// revive and play again, the next room's choice and the room table kept in PlayerPrefsX.
public class RoomTests
{
    // The start's scene for a player past the tutorial who has passed every room, standing in the
    // main room; the room of the table given comes first.
    static GameController Boot(string room = null)
    {
        TestWorld.Fresh();
        PlayerPrefs.SetInt("PrivacyPolicyAccept", 1);
        foreach (TutorialManager.eEventSequence step in Enum.GetValues(typeof(TutorialManager.eEventSequence)))
        {
            SingletonBehaviour<TutorialManager>.Instance().SetTutorialFinished(step, true);
        }
        foreach (RoomManager.RoomInfo info in Singleton<RoomManager>.Instance().GetRoomList())
        {
            info.IsPassed = true;
        }
        Program.BuildScene();
        FrameLoop.Run(3f);
        if (room != null)
        {
            Singleton<RoomManager>.Instance().InsertCurRooms(Singleton<RoomManager>.Instance().GetRoomInfo(room));
            SingletonBehaviour<RoomLoader>.Instance().nextTargetRoom = room;
            SingletonBehaviour<RoomLoader>.Instance().LoadRoomAssets(SingletonBehaviour<RoomLoader>.Instance().Reload);
            FrameLoop.Run(0.5f);
        }
        return SingletonBehaviour<GameController>.Instance();
    }

    // the play button, then the run until the first room's door has opened
    static CharacterBase Play(GameController gc)
    {
        Assert.Equal(0f, Program.Touch("BtnPlay"));
        Room first = gc.GetNextRoom();
        Until(() => gc.GetActiveRoom() == first && !gc.IsInTransformRoom() && gc.GetCharacter().CRigidbody.velocity.x > 0f, 6f);
        return gc.GetCharacter();
    }

    // frames until the condition holds, at most the seconds given
    static void Until(Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds && !condition(); t += 0.02f)
        {
            FrameLoop.Step();
        }
        Assert.True(condition());
        // no exception logged in the run
        string log = TestWorld.Log.ToString();
        int at = log.IndexOf("Exception: ");
        Assert.True(at < 0, at < 0 ? "" : log.Substring(at, Math.Min(600, log.Length - at)));
    }

    static float X(CharacterBase character, Room room)
    {
        return character.transform.position.x - room.transform.position.x;
    }

    [Fact]
    public void ARunGoesFromTheMainRoomThroughTheDoorsIntoTheFirstRoomAndOnToTheNext()
    {
        GameController gc = Boot("KitchenRoom");
        RoomLoader loader = SingletonBehaviour<RoomLoader>.Instance();
        Assert.Same(loader.GetMainRoom(), gc.GetActiveRoom());
        Assert.Equal(CharacterBase.eCharacterState.STATE_INIT, gc.GetCharacter().GetState());
        FrameLoop.Run(1f);
        // in the capsule until the play button
        Assert.Equal(CharacterBase.eCharacterState.STATE_INIT, gc.GetCharacter().GetState());
        Room first = gc.GetNextRoom();
        Assert.Equal(first.transform.position, (Vector3)loader.GetMainRoom().GetNextRoomPosition());

        CharacterBase character = Play(gc);

        Assert.Equal(CharacterBase.eCharacterState.STATE_RUNNING, character.GetState());
        Assert.Equal(1, gc.GetEnteredRoom());
        Room next = gc.GetNextRoom();
        Assert.NotSame(first, next);
        // a jump over the kitchen's robot
        Until(() => X(character, first) > 9f, 2f);
        InputFeed.Tap(360f, 640f);
        Until(() => gc.GetActiveRoom() == next, 8f);
        Assert.True(first.GetComponent<RoomBase>().GetRoomInfo().IsPassed);
        Assert.True(Helper.GetCoinInGame() > 0);
        Assert.True(gc.GetDistance() > 0);
    }

    // the speed-up room after the first room, then the reward room after the next
    [Fact]
    public void ARunGoesThroughTheSpeedUpRoomAndAfterTheNextRoomTheRewardRoom()
    {
        GameController gc = Boot("KitchenRoom");
        SingletonBehaviour<RoomLoader>.Instance().nextTargetRoom = "KitchenRoom";
        CharacterBase character = Play(gc);
        foreach (Type kind in new[] { typeof(KitchenRoom), typeof(TransitionRoom), typeof(KitchenRoom), typeof(RewardRoom) })
        {
            Until(() => kind.IsInstanceOfType(gc.GetActiveRoom()), 12f);
            Room room = gc.GetActiveRoom();
            Until(() => X(character, room) > 11f, 6f);
            InputFeed.Tap(360f, 640f);
            Until(() => gc.GetActiveRoom() != room, 8f);
        }
        Assert.False(character.IsDead());
    }

    [Fact]
    public void ADeathAfterALongRunOffersARevivalAndAfterTheNextOnePlayAgainStartsANewRun()
    {
        GameController gc = Boot("KitchenRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        // a long run so far
        gc.AddScores(150);
        Until(() => character.IsDead(), 3f);
        Until(() => Program.Touch("BtnWatchAD") == 0f, 4f);
        FrameLoop.Run(0.5f);

        CharacterBase revived = gc.GetCharacter();
        Until(() => gc.GetGameState() == GameController.eGameState.PLAYING && revived.GetState() == CharacterBase.eCharacterState.STATE_RUNNING, 6f);
        // on from the next room's door
        Assert.True(revived.transform.position.x > room.transform.position.x + 20f);

        Until(() => revived.IsDead(), 15f);
        Until(() => Program.Touch("BtnPlayAgain") == 0f, 6f);
        FrameLoop.Run(1f);
        Assert.Same(SingletonBehaviour<RoomLoader>.Instance().GetMainRoom(), gc.GetActiveRoom());
        Assert.Equal(GameController.eGameState.INIT, gc.GetGameState());
        Assert.Equal(0, gc.GetDistance());
        Assert.Equal(CharacterBase.eCharacterState.STATE_INIT, gc.GetCharacter().GetState());
        // the run's character rests in the capsule: the wake-up button (tapped by its place) wakes it
        Program.Touch("360 800");
        FrameLoop.Run(0.1f);
        Play(gc);
        Assert.Equal(1, gc.GetEnteredRoom());
    }

    // with no video ready the revival is paid with the run's coins
    [Fact]
    public void WithNoVideoReadyTheRevivalIsPaidInCoins()
    {
        Environment.SetEnvironmentVariable("YODO1_NO_VIDEO", "1");
        try
        {
            GameController gc = Boot("KitchenRoom");
            CharacterBase character = Play(gc);
            gc.AddScores(150);
            Helper.AddGold(5);
            Until(() => character.IsDead(), 3f);
            int coins = Helper.GetCoin();
            Until(() => Program.Touch("BtnPayCoin") == 0f, 4f);
            FrameLoop.Run(0.1f);

            // the run's coins
            Assert.Equal(coins - Helper.GetGoldCoinsInGame(), Helper.GetCoin());
            Until(() => gc.GetGameState() == GameController.eGameState.PLAYING && gc.GetCharacter().GetState() == CharacterBase.eCharacterState.STATE_RUNNING, 6f);
        }
        finally
        {
            Environment.SetEnvironmentVariable("YODO1_NO_VIDEO", null);
        }
    }

    // the back key counts the revival down by one; at 0 the run ends once, on the completed mission's screen
    [Fact]
    public void TheBackKeyAtZeroEndsTheRunOnTheCompletedMission()
    {
        GameController gc = Boot("KitchenRoom");
        CharacterBase character = Play(gc);
        gc.AddScores(150);
        MissionManager.Instance.GetStageMissions()[0].m_state = MISSION_STATE.MISSION_STATE_COMPLETE;
        UIManager ui = SingletonBehaviour<UIManager>.Instance();
        Until(() => ui.FindUI("UIReviveScreen") != null, 4f);

        for (int i = 0; i < 10; i++)
        {
            Program.Touch("back");
            FrameLoop.Step();
        }
        Assert.NotNull(ui.FindUI("UIReviveScreen"));
        Program.Touch("back");
        FrameLoop.Run(0.1f);

        Assert.Null(ui.FindUI("UIReviveScreen"));
        Assert.NotNull(ui.FindUI("CompleteScreen"));
    }

    // a tap jumps; a character that does not jump runs into the room's hazard
    [Theory]
    [InlineData("LaserRoom", 16f)]
    [InlineData("KitchenRoom", 16f)]
    [InlineData("BeeHiveRoom", 16f)]
    [InlineData("ChaseRoom", 24f)]
    [InlineData("IceRoom", 16f)]
    [InlineData("SneezeRoom", 16f)]
    [InlineData("GiantRoom", 16f)]
    [InlineData("BirdPoopRoom", 25f)]
    [InlineData("BasementArtCollection", 10.5f)]
    public void JumpRoomsJumpOnATapAndTheirHazardKills(string room, float hazard)
    {
        GameController gc = Boot(room);
        CharacterBase character = Play(gc);
        Room active = gc.GetActiveRoom();
        Until(() => X(character, active) > 2.5f, 2f);

        InputFeed.Tap(360f, 640f);
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.True(character.CRigidbody.velocity.y > 0f);
        Until(() => character.GetState() == CharacterBase.eCharacterState.STATE_JUMPING, 1f);
        // the art collection's painting meets it as it lands
        Until(() => character.GetState() == CharacterBase.eCharacterState.STATE_RUNNING || character.IsDead(), 3f);

        Until(() => character.IsDead(), 6f);
        Assert.InRange(X(character, active), hazard - 3f, hazard + 1f);
    }

    // a tap on the pause button is the button's, not a jump
    [Fact]
    public void ATapOnThePauseButtonDoesNotJump()
    {
        GameController gc = Boot("KitchenRoom");
        CharacterBase character = Play(gc);

        Assert.Equal(0f, Program.Touch("BtnPause"));
        FrameLoop.Step();
        Assert.True(character.CRigidbody.velocity.y <= 0f);
        FrameLoop.Step();
        Assert.Equal(GameController.eGameState.PAUSE, gc.GetGameState());
    }

    // jumps (flaps in the flying rooms) at the room's x given clear its hazards
    [Theory]
    [InlineData("LaserRoom", 11f)]
    [InlineData("KitchenRoom", 11f)]
    [InlineData("BeeHiveRoom", 13.5f, 19.5f)]
    [InlineData("ChaseRoom", 11f, 20f)]
    [InlineData("IceRoom", 11f)]
    [InlineData("SneezeRoom", 11f)]
    [InlineData("GiantRoom", 11f)]
    [InlineData("BasementArtCollection", 7f)]
    [InlineData("BirdPoopRoom", 20f)]
    [InlineData("SlimeRoom", 7f, 10f, 13f, 16f, 19f, 22f)]
    [InlineData("GhostRoom", 7f, 10f, 13f, 16f, 19f, 22f)]
    public void JumpRoomsArePassedByJumpsOverTheirHazards(string room, params float[] jumps)
    {
        GameController gc = Boot(room);
        CharacterBase character = Play(gc);
        Room active = gc.GetActiveRoom();
        foreach (float x in jumps)
        {
            Until(() => X(character, active) > x, 3f);
            InputFeed.Tap(360f, 640f);
        }

        Until(() => gc.GetActiveRoom() != active, 5f);
        Assert.False(character.IsDead());
    }

    // a hold dives under the piranha that leaps at the surface, a release comes up before the deep's
    // hazards; a character that comes up at once meets the piranha
    [Theory]
    [InlineData("FishTank", true)]
    [InlineData("FishTank", false)]
    [InlineData("UnderwaterCave", true)]
    [InlineData("UnderwaterCave", false)]
    public void TankRoomsDiveWhileHeldAndThePiranhaKills(string room, bool dive)
    {
        GameController gc = Boot(room);
        CharacterBase character = Play(gc);
        Room active = gc.GetActiveRoom();
        Until(() => character.GetState() == CharacterBase.eCharacterState.STATE_SWIMMING && X(character, active) > 11.5f, 3f);

        InputFeed.Press(360f, 640f);
        FrameLoop.Run(0.1f);
        Assert.True(character.CRigidbody.velocity.y < 0f);
        if (dive)
        {
            Until(() => X(character, active) > 15f, 1f);
            InputFeed.Release();
            Until(() => gc.GetActiveRoom() != active, 4f);
            Assert.False(character.IsDead());
            return;
        }
        InputFeed.Release();

        Until(() => character.IsDead(), 3f);
        Assert.InRange(X(character, active), 14f, 17f);
    }

    // past TriggerToFly a tap flaps the wings; a character that stops flapping comes down to the hazard
    [Theory]
    [InlineData("SlimeRoom", 12f)]
    [InlineData("GhostRoom", 15f)]
    public void FlyingRoomsFlapOnATapAndTheirHazardKills(string room, float hazard)
    {
        GameController gc = Boot(room);
        CharacterBase character = Play(gc);
        Room active = gc.GetActiveRoom();
        Until(() => character.GetState() == CharacterBase.eCharacterState.STATE_FLAPPING && character.CRigidbody.velocity.y < 0f, 3f);

        InputFeed.Tap(360f, 640f);
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.True(character.CRigidbody.velocity.y > 0f);

        Until(() => character.IsDead(), 4f);
        Assert.InRange(X(character, active), hazard - 3f, hazard + 1f);
    }

    // a character that stays on its side of the web passes the spike ball, which kills on the other
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SpikeBallRoomTapSwitchesToTheWebsOtherSideWhereTheSpikeBallKills(bool tap)
    {
        GameController gc = Boot("SpikeBallRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        if (!tap)
        {
            Until(() => gc.GetActiveRoom() != room, 14f);
            Assert.False(character.IsDead());
            return;
        }
        // on the web past the room's CharacterFall action
        Until(() => character.GetState() == CharacterBase.eCharacterState.STATE_FALL && character.transform.position.y < -2.2f, 3f);
        float side = character.transform.position.x;

        InputFeed.Tap(360f, 640f);
        FrameLoop.Step();
        Assert.Equal(side - 3f, character.transform.position.x, 2);

        Until(() => character.IsDead(), 4f);
    }

    // a tap flips the character onto the ceiling over the floor's spikes, a second one back down
    // before the ceiling's spikes; a character that stays on the ceiling meets them
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GravityRoomTapFlipsTheCharacterOntoTheCeilingWhereTheSpikesKill(bool flipBack)
    {
        GameController gc = Boot("GravityRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        Until(() => X(character, room) > 7f, 2f);

        InputFeed.Tap(360f, 640f);
        FrameLoop.Run(0.4f);
        Assert.True(character.transform.position.y > 2f);
        if (flipBack)
        {
            Until(() => X(character, room) > 14f, 2f);
            InputFeed.Tap(360f, 640f);
            Until(() => gc.GetActiveRoom() != room, 4f);
            Assert.False(character.IsDead());
            return;
        }

        Until(() => character.IsDead(), 3f);
        Assert.True(character.transform.position.y > 6f);
    }

    // three flips leave the action zone on the ceiling: past it the character goes on the right way up
    [Fact]
    public void GravityRoomLeftUpsideDownGoesOnTheRightWayUp()
    {
        GameController gc = Boot("GravityRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        foreach (float x in new[] { 7f, 14f, 19f })
        {
            Until(() => X(character, room) > x, 2f);
            InputFeed.Tap(360f, 640f);
        }

        Until(() => gc.GetActiveRoom() != room, 4f);
        FrameLoop.Run(0.5f);
        Assert.True(character.CRigidbody.gravityScale > 0f);
        Assert.Equal(0f, character.transform.position.y, 1);
    }

    // a character that comes down past the ghost touches the flag low, which turns green
    [Fact]
    public void GhostRoomFlagTouchedLowTurnsGreen()
    {
        GameController gc = Boot("GhostRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        foreach (float x in new[] { 7f, 10f, 13f, 16f })
        {
            Until(() => X(character, room) > x, 3f);
            InputFeed.Tap(360f, 640f);
        }

        Until(() => gc.GetActiveRoom() != room, 5f);
        Assert.Equal(Color.green, room.transform.Find("Flag").GetComponent<SpriteRenderer>().material.color);
    }

    // a tap jumps the cart over the hazard and the lava onto the second rail, whose buffer throws the
    // character out onto the floor; a cart that rides on crashes and throws it into the lava
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MineCartRoomTapJumpsTheCartOverTheLavaThatKillsOtherwise(bool tap)
    {
        GameController gc = Boot("MineCartRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        Until(() => character.transform.parent != null && X(character, room) > 9f, 2f);
        Transform cart = character.transform.parent;
        float rail = cart.position.y;
        if (tap)
        {
            InputFeed.Tap(360f, 640f);
            FrameLoop.Run(0.1f);
            Assert.True(cart.position.y > rail);
            Until(() => gc.GetActiveRoom() != room, 6f);
            Assert.False(character.IsDead());
            return;
        }

        Until(() => character.IsDead(), 3f);
        Assert.Equal(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_LAVA, TestWorld.GetField<CharacterBase.eCharacterDeathCause>(character, "m_deathCause"));
    }

    // taps that keep the cart jumping along the second rail meet the buffer at its end, which throws
    // the character out to run on
    [Fact]
    public void MineCartRoomJumpsAlongTheSecondRailEndAtTheBuffer()
    {
        GameController gc = Boot("MineCartRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        Until(() => character.transform.parent != null && X(character, room) > 9f, 2f);
        InputFeed.Tap(360f, 640f);
        Until(() => X(character, room) > 17f, 3f);
        for (int i = 0; i < 6; i++)
        {
            InputFeed.Tap(360f, 640f);
            FrameLoop.Run(0.4f);
        }

        Until(() => gc.GetActiveRoom() != room && character.GetState() == CharacterBase.eCharacterState.STATE_RUNNING, 4f);
        Assert.Null(character.transform.parent);
    }

    // a diver deep at the tank's end swims under the way out to the wall, which stops its dive, and
    // comes up into the way out, which lifts it onto the floor
    [Fact]
    public void FishTankDiverAtTheEndComesUpAndRunsOn()
    {
        GameController gc = Boot("FishTank");
        CharacterBase character = Play(gc);
        Room active = gc.GetActiveRoom();
        // the octopus and the piranhas of the tank's floor out of the way, as a heart or a skill takes them
        foreach (Killer killer in active.GetComponentsInChildren<Killer>())
        {
            killer.gameObject.SetActive(killer.transform.position.y > -4f);
        }
        Until(() => character.GetState() == CharacterBase.eCharacterState.STATE_SWIMMING && X(character, active) > 11.5f, 3f);
        InputFeed.Press(360f, 640f);
        Until(() => X(character, active) > 15f, 1f);
        InputFeed.Release();
        Until(() => X(character, active) > 17f, 1f);
        InputFeed.Press(360f, 640f);
        Until(() => X(character, active) > 21.8f, 1f);
        InputFeed.Release();

        Until(() => gc.GetActiveRoom() != active, 4f);
        Assert.False(character.IsDead());
    }

    // taps sprint the character under the fists before they come down; a character that runs on at
    // its pace is smashed
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BoxingRingTapsSprintUnderTheFistsThatSmashOtherwise(bool sprint)
    {
        GameController gc = Boot("BoxingRing");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        if (!sprint)
        {
            Until(() => character.IsDead(), 4f);
            Assert.Equal(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_SMASH, TestWorld.GetField<CharacterBase.eCharacterDeathCause>(character, "m_deathCause"));
            return;
        }

        for (float x = 6.5f; x < 9f; x++)
        {
            Until(() => X(character, room) > x, 1f);
            InputFeed.Tap(360f, 640f);
        }
        Until(() => gc.GetActiveRoom() != room, 4f);
        Assert.False(character.IsDead());
    }

    // the barrel turns once the character is in: a tap at once blasts it over the crocodile's pit, a
    // late one into it
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BarrelRoomTapBlastsTheCharacterOverTheCrocodilesPit(bool late)
    {
        GameController gc = Boot("BarrelRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        Until(() => character.transform.parent != null, 2f);
        FrameLoop.Run(late ? 0.5f : 0.02f);
        Assert.Equal(CharacterBase.eCharacterState.STATE_IDLE, character.GetState());

        InputFeed.Tap(360f, 640f);
        if (late)
        {
            Until(() => character.IsDead(), 3f);
            Assert.Equal(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_CROCODILE, TestWorld.GetField<CharacterBase.eCharacterDeathCause>(character, "m_deathCause"));
            return;
        }
        Until(() => character.GetState() == CharacterBase.eCharacterState.STATE_RUNNING, 3f);
        Assert.True(X(character, room) > 20f);
    }

    // a hold falls fast past the flower before it spits its fire ball, a release floats on the
    // umbrella again; a character that floats down meets the ball
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void UmbrellaRoomFallsFastWhileHeldPastTheFlowersFireBallThatKillsAFloat(bool hold)
    {
        GameController gc = Boot("UmbrellaRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        Until(() => character.GetState() == CharacterBase.eCharacterState.STATE_FALL, 3f);
        FrameLoop.Run(0.2f);
        float floating = character.CRigidbody.velocity.y;
        Assert.True(floating < 0f);
        if (!hold)
        {
            Until(() => character.IsDead(), 6f);
            Assert.Equal(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_FIRE, TestWorld.GetField<CharacterBase.eCharacterDeathCause>(character, "m_deathCause"));
            return;
        }

        InputFeed.Press(360f, 640f);
        FrameLoop.Run(0.1f);
        Assert.True(character.CRigidbody.velocity.y < 1.5f * floating);
        Until(() => character.transform.position.y < room.transform.position.y - 12f, 3f);
        InputFeed.Release();
        FrameLoop.Run(0.1f);
        Assert.Equal(floating, character.CRigidbody.velocity.y, 2);

        InputFeed.Press(360f, 640f);
        Until(() => gc.GetActiveRoom() != room, 6f);
        InputFeed.Release();
        Assert.False(character.IsDead());
    }

    // the ball the character drops onto rides its path over the ring; taps roll the rider back up,
    // and a rider rolled forward off the top meets the rope under the ball
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CircusRoomTapsRollTheRiderBackOnTheBallAndTheRopeKillsOtherwise(bool tap)
    {
        GameController gc = Boot("CircusRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        Until(() => character.GetComponentInParent<CircusBall>() != null, 3f);
        CircusBall ball = character.GetComponentInParent<CircusBall>();
        Until(() => ball.CanRecoveryAngle(), 3f);
        if (!tap)
        {
            Until(() => character.IsDead(), 3f);
            Assert.Equal(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ROPE, TestWorld.GetField<CharacterBase.eCharacterDeathCause>(character, "m_deathCause"));
            return;
        }

        for (int i = 0; i < 10 && character.transform.parent != null; i++)
        {
            InputFeed.Tap(360f, 640f);
            FrameLoop.Step();
            Assert.True(TestWorld.GetField<float>(ball, "m_curRecoveryAngle") > 0f);
            FrameLoop.Run(0.4f);
        }
        Until(() => gc.GetActiveRoom() != room, 8f);
        Assert.False(character.IsDead());
    }

    // a tap drops the rider to the lower line, under the robot that a rider of the upper one meets
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ZiplineTourRoomTapSwitchesLinesAndTheRobotKills(bool tap)
    {
        GameController gc = Boot("ZiplineTourRoom");
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        Until(() => character.GetZiplineHook() != null && character.GetZiplineHook().IsLockedToZipline(), 2f);
        float upper = character.transform.position.y;
        if (!tap)
        {
            Until(() => character.IsDead(), 4f);
            Assert.Equal(CharacterBase.eCharacterDeathCause.DEATH_CAUSE_ZIPLINE, TestWorld.GetField<CharacterBase.eCharacterDeathCause>(character, "m_deathCause"));
            return;
        }

        InputFeed.Tap(360f, 640f);
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.Equal(CharacterBase.eCharacterState.STATE_FALL, character.GetState());
        Until(() => character.GetZiplineHook().IsLockedToZipline(), 3f);
        Assert.True(character.transform.position.y < upper - 1f);
        Until(() => gc.GetActiveRoom() != room, 4f);
        Assert.False(character.IsDead());
    }

    // the holiday hut (an activity room) shuts the character in on the belt, which turns at its walls;
    // taps turn it back before the side where Santa's bubble lands, until the clock opens the right
    // door; a character that rides on meets the bubble
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HolidayHutTapsTurnTheBeltAwayFromTheBubbleThatKillsOtherwise(bool tap)
    {
        Global.ROOM_EVENT_ACTIVITYROOM = true;
        GameController gc;
        try
        {
            gc = Boot("HolidayHut");
        }
        finally
        {
            Global.ROOM_EVENT_ACTIVITYROOM = false;
        }
        Singleton<RoomManager>.Instance().GetRoomInfo("HolidayHut").IsPassed = true;
        CharacterBase character = Play(gc);
        Room room = gc.GetActiveRoom();
        if (!tap)
        {
            Until(() => character.IsDead(), 6f);
            return;
        }

        for (int i = 0; i < 600 && gc.GetActiveRoom() == room; i++)
        {
            if (character.CRigidbody.velocity.x > 0f && X(character, room) > 16f)
            {
                InputFeed.Tap(360f, 640f);
                FrameLoop.Run(0.1f);
            }
            FrameLoop.Step();
        }
        Until(() => gc.GetActiveRoom() != room, 1f);
        Assert.False(character.IsDead());
    }

    [Fact]
    public void UnlockedRoomsComeFromTheCloudRestoreKeys()
    {
        TestWorld.Fresh();
        Assert.False(Singleton<RoomManager>.Instance().IsUnlocked(5));

        PlayerPrefsX.SetInt("UnlockedRoom_5", 1);
        PlayerPrefsX.SetLong("LevelRoom_5", 3);
        Singleton<RoomManager>.Instance().Init();

        Assert.True(Singleton<RoomManager>.Instance().IsUnlocked(5));
        Assert.Equal(3, Singleton<RoomManager>.Instance().GetRoomInfo(5).RoomLevel);
        Assert.Contains(Singleton<RoomManager>.Instance().GetRoomInfo(5), Singleton<RoomManager>.Instance().GetCurRoomList());
    }

    [Fact]
    public void InitialRoomsPauseTheTutorialOnceAllArePassed()
    {
        TestWorld.Fresh();
        RoomManager rm = Singleton<RoomManager>.Instance();
        Assert.False(rm.IsPausedInitRooms());

        foreach (RoomManager.RoomInfo info in rm.GetRoomList())
        {
            if (rm.IsInitUnlocked(info.m_index))
            {
                info.IsPassed = true;
            }
        }

        Assert.True(rm.IsPausedInitRooms());
    }

    // a tap that blasts the character out after the barrel has blinked to its warning shows the
    // barrel again, not the warning
    [Fact]
    public void BarrelRoomTapAfterTheWarningBlinkShowsTheBarrelAgain()
    {
        GameController gc = Boot("BarrelRoom");
        CharacterBase character = Play(gc);
        Until(() => character.transform.parent != null, 2f);
        Transform barrel = character.transform.parent;
        FrameLoop.Run(1.1f);
        Assert.False(barrel.Find("Sprite").gameObject.activeSelf);

        InputFeed.Tap(360f, 640f);
        FrameLoop.Step();
        Assert.Null(character.transform.parent);
        Assert.True(barrel.Find("Sprite").gameObject.activeSelf);
        Assert.False(barrel.Find("Warning").gameObject.activeSelf);
    }

    // the chase room's box pays its tier's coins (the first tier's seven while the progress is not shown)
    [Fact]
    public void TheChaseRoomsBoxPaysItsTiersCoins()
    {
        GameController gc = Boot("ChaseRoom");
        CharacterBase character = Play(gc);
        Room active = gc.GetActiveRoom();
        foreach (float x in new[] { 11f, 20f })
        {
            Until(() => X(character, active) > x, 3f);
            InputFeed.Tap(360f, 640f);
        }
        ChaseRoomBox box = active.GetComponentInChildren<ChaseRoomBox>();
        Until(() => !box.dogFoodIcon.activeSelf, 5f);

        Assert.Equal(box.numCoinsRewardTier1, Array.FindAll(active.GetComponentsInChildren<Rigidbody2D>(), r => r.GetComponent<Coin>() != null).Length);
    }
}
