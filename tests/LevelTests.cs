/*
 * Tests the example's level, rebuilt by Level.Build for each test, by driving it the way a player
 * would: through Program.Run commands ("press", "hold", "wait", "click") and direct Host key and
 * frame steps. Console output goes into a StringWriter, so sounds and warnings are checked as
 * text. The test state is the player and monster positions, active flags, image alphas and the
 * static Inventory. WalkTo and GoTo move the player by holding a direction key frame by frame, and
 * Calm switches the monster off so it cannot attack. Console.Out is swapped in the constructor and
 * restored in Dispose. The attribute in RuleTests turns off parallel runs, so no two tests
 * redirect the console at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests on the example's level, driven by its commands and keys: one a job, then the rules the jobs
/// rest on.
/// </summary>
public class LevelTests : IDisposable
{
    /// <summary>
    /// Kept so that Dispose can put back the writer that the constructor replaces.
    /// </summary>
    private readonly TextWriter _console = Console.Out;
    private readonly StringWriter _out = new StringWriter();
    private readonly Level _level;

    public LevelTests()
    {
        // The redirect comes before Level.Build, so anything written during the build also lands
        // in _out. Job21 compares the whole output line by line, so it depends on the build and
        // its own steps writing nothing else.
        Console.SetOut(_out);
        _level = Level.Build();
    }

    public void Dispose() => Console.SetOut(_console);

    private Vector3 PlayerAt => _level.Player.transform.position;
    private Vector3 MonsterAt => _level.Monster.transform.position;
    /// <summary>
    /// activeInHierarchy is used, so an object whose own flag is on still counts as hidden when any
    /// ancestor is inactive.
    /// </summary>
    private bool Shows(string name) => _level[name].activeInHierarchy;
    /// <summary>
    /// The tests read an alpha of 1 as a bright icon and 0.3 as a dimmed one.
    /// </summary>
    private float Alpha(string name) => _level[name].GetComponent<Image>().color.a;
    /// <summary>
    /// The lookup goes through FindGameObjectsWithTag, which reads Host.ActiveObjects. A pickup
    /// that has been taken and destroyed drops out of the result.
    /// </summary>
    private GameObject[] Pickups(string itemId) =>
        GameObject.FindGameObjectsWithTag("Pickup").Where(p => p.GetComponent<PickupItemController>().itemId == itemId).ToArray();

    private void Do(params string[] commands)
    {
        // Each command must be accepted by Program.Run. A false return fails the test at that
        // command.
        foreach (var command in commands) Assert.True(Program.Run(_level, command));
    }

    private void Calm() => _level.Monster.gameObject.SetActive(false);

    private void WalkTo(float x)
    {
        // The direction is chosen once, from the side the target is on. The loop then keeps that
        // key down even if the player overshoots.
        var key = x < PlayerAt.x ? KeyCode.A : KeyCode.D;
        Host.SetKey(key, true);
        // The loop stops within 0.2 units of the target, so arrival is only approximate. It is
        // capped at 400 frames, so a target that cannot be reached ends the walk instead of
        // hanging.
        for (int i = 0; i < 400 && Math.Abs(PlayerAt.x - x) > 0.2f; i++) Host.Step(Level.Frame);
        Host.SetKey(key, false);
        // One more frame is stepped after the key is released, so that the game sees the key as up
        // before the next command.
        Host.Step(Level.Frame);
    }

    /// <summary>Walks there, through the doors when it is on the other floor.</summary>
    private void GoTo(Vector3 place)
    {
        // A height difference of more than 1 is taken to mean the other floor. The floors are at y
        // -5 and y 0, as Job07 shows. The player then walks to the doors at x 11 and presses E
        // before walking to the target x.
        if (Math.Abs(place.y - PlayerAt.y) > 1)
        {
            WalkTo(11);
            Do("press E");
        }
        WalkTo(place.x);
    }

    [Fact]
    public void Job01WalksThenRunsFacingTheWay()
    {
        var body = _level.Player.GetComponent<Rigidbody2D>();
        var animator = _level.Player.GetComponent<Animator>();
        // Holding A for 0.5 s must give a walk speed of -5 with scale x of 1. Holding Right for
        // 1.1 s must give 8, which is a faster run, and flips scale x to -1.
        Do("hold A 0.5");
        Assert.Equal(-5f, body.velocity.x);
        Assert.Equal(1f, _level.Player.transform.localScale.x);
        Assert.True(animator.GetBool("isWalking"));
        Do("wait 0.1", "hold Right 1.1");
        Assert.Equal(8f, body.velocity.x);
        Assert.Equal(-1f, _level.Player.transform.localScale.x);
        Do("wait 0.1");
        Assert.False(animator.GetBool("isWalking"));
    }

    [Fact]
    public void Job02TakesTheFlashlight()
    {
        // The monster is switched off, so only the pickup at x -2 on the starting floor matters
        // here.
        Calm();
        WalkTo(-2);
        Do("press E", "wait 0.1");
        Assert.True(_level["HandFlashlight"].activeSelf);
        Assert.True(Shows("FlashlightText"));
        Assert.Contains("Flashlight", Inventory.items);
        Assert.Empty(Pickups("Flashlight"));
        // The pickup text must hide on its own within 3 s.
        Do("wait 3");
        Assert.False(Shows("FlashlightText"));
    }

    [Fact]
    public void Job03TakesABattery()
    {
        Calm();
        // The battery below y -4 is the one on the player's starting floor, so WalkTo reaches it
        // without the doors.
        var battery = Pickups("Battery").First(p => p.transform.position.y < -4);
        WalkTo(battery.transform.position.x);
        Do("press E", "wait 0.1");
        Assert.Equal(1f, Alpha("BatteryIcon1"));
        Assert.Equal(0.3f, Alpha("BatteryIcon2"));
        Assert.Contains("sound: pickup", _out.ToString());
        Assert.Equal(1, Inventory.batteriesCount);
        // The implicit bool on Object is false once the object is destroyed, so this asserts that
        // the pickup was removed.
        Assert.False(battery);
    }

    [Fact]
    public void Job04TogglesTheLightOnlyWithTheFlashlight()
    {
        Calm();
        // Pressing F before the flashlight is taken must leave the light off.
        Do("press F");
        Assert.False(Shows("Light"));
        WalkTo(-2);
        Do("press E", "wait 0.1", "press F");
        Assert.True(Shows("Light"));
        Do("press F");
        Assert.False(Shows("Light"));
    }

    [Fact]
    public void Job05LightOnTheMonsterStunsAndSendsItAway()
    {
        WalkTo(-2);
        Do("press E", "wait 0.1");
        // The monster is placed 7 units left of the player and 1.5 units up, where turning the
        // light on must reach it.
        _level.Monster.TeleportTo(PlayerAt + new Vector3(-7, 1.5f, 0));
        Do("press F", "wait 0.1");
        Assert.Contains("sound: scream", _out.ToString());
        Assert.NotEqual(_level.CameraRest, _level["Camera"].transform.position);
        Assert.Equal(Monster.State.Spawning, _level.Monster._currState);
        Assert.False(Shows("Light"));
        Assert.Equal("flashlight off", _level["FlashlightIcon"].GetComponent<Image>().sprite.name);
        // Pressing F during the cooldown must not light the flashlight. After 2.5 s the monster
        // must stand on one of the spawn points.
        Do("press F", "wait 2.5");
        Assert.False(Shows("Light"));
        Assert.Contains(MonsterAt, _level.MonsterSpawnPoints);
        Do("wait 2");
        Assert.False(_level.Monster.GetComponent<Spawning>().IsSpawning);
        // About 5.2 s after the hit (0.1 + 2.5 + 2 + 0.6), F must light the flashlight again and
        // switch the icon back to "flashlight on".
        Do("wait 0.6", "press F");
        Assert.True(Shows("Light"));
        Assert.Equal("flashlight on", _level["FlashlightIcon"].GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Job06HidesFromTheMonster()
    {
        WalkTo(-2);
        Do("press E");
        // The hiding spot is at x -8. Holding A afterwards checks that a hidden player does not
        // move, staying within 0.3 of -8.
        WalkTo(-8);
        Do("press E", "hold A 0.5");
        Assert.True(_level.Player.IsHidden);
        Assert.Equal(0f, _level.Player.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(-8f, PlayerAt.x, 0.3f);
        Assert.False(_level["HandFlashlight"].activeSelf);
        // A monster 2 units away must neither kill the hidden player, since the player stays
        // enabled, nor switch to Follow.
        _level.Monster.TeleportTo(PlayerAt + new Vector3(2, 1.5f, 0));
        Do("wait 0.1");
        Assert.True(_level.Player.enabled);
        Assert.NotEqual(Monster.State.Follow, _level.Monster._currState);
        // The monster is moved away first, so that stepping out of hiding does not trigger a
        // chase.
        _level.Monster.TeleportTo(_level.MonsterSpawnPoints[0]);
        Do("press E");
        Assert.False(_level.Player.IsHidden);
        Assert.Equal(1f, _level.Player.GetComponent<SpriteRenderer>().color.a);
        Assert.True(_level["HandFlashlight"].activeSelf);
        Do("hold D 0.5");
        Assert.True(PlayerAt.x > -6f);
    }

    [Fact]
    public void Job07DoorsTakeThePlayerToTheOtherFloor()
    {
        Calm();
        WalkTo(11);
        Do("press E");
        // Pressing E at the doors on floor 1 puts the player at (11, 0, 0) on floor 2, with
        // Curtain1 shown. Pressing again brings the player back to (11, -5, 0).
        Assert.Equal(new Vector3(11, 0, 0), PlayerAt);
        Assert.Equal(2, _level.Player.currentFloor);
        Assert.True(Shows("Curtain1"));
        Assert.False(Shows("Curtain2"));
        Do("wait 0.1", "press E");
        Assert.Equal(new Vector3(11, -5, 0), PlayerAt);
        Assert.Equal(1, _level.Player.currentFloor);
        Assert.False(Shows("Curtain1"));
        Assert.True(Shows("Curtain2"));
    }

    [Fact]
    public void Job08HandIconStaysBrightUntilTheLastIsLeft()
    {
        Calm();
        var hand = _level["HandIcon"].transform;
        // At x -9.2 the icon is bright at scale 2.5. It stays bright at -8, where another
        // interactable is still in range, and it dims to 0.3 at scale 2 only at -6.4, once the
        // player is in range of none.
        WalkTo(-9.2f);
        Assert.Equal(1f, Alpha("HandIcon"));
        Assert.Equal(2.5f, hand.localScale.x);
        WalkTo(-8);
        Assert.Equal(1f, Alpha("HandIcon"));
        WalkTo(-6.4f);
        Assert.Equal(0.3f, Alpha("HandIcon"));
        Assert.Equal(2f, hand.localScale.x);
    }

    [Fact]
    public void Job09EmptySpotSaysNothingHere()
    {
        Calm();
        var spots = ItemRespawnManager.Instance.batterySpawnPoints;
        // The first battery spot without a battery. Pressing E there must show "nothing here", and
        // stepping 1.5 units away must hide it again.
        GoTo(spots.First(s => !ItemRespawnManager.Instance.usedSpawnPoints.Contains(s)).position);
        Do("press E");
        Assert.True(Shows("NothingHereText"));
        WalkTo(PlayerAt.x + 1.5f);
        Assert.False(Shows("NothingHereText"));
        GoTo(ItemRespawnManager.Instance.usedSpawnPoints[0].position);
        Do("press E");
        Assert.False(Shows("NothingHereText"));
    }

    [Fact]
    public void Job10ExitDoorOpensWithThreeBatteries()
    {
        Calm();
        // The exit door is at x -10.5 on floor 1. With no batteries it shows the 0/3 message,
        // which hides again once the player walks off.
        WalkTo(-10.5f);
        Do("press E");
        Assert.Equal("Need 3 batteries to open the door. You have 0/3.", _level["ExitDoorText"].GetComponent<Text>().text);
        Assert.True(Shows("ExitDoorUIText"));
        WalkTo(-7);
        Assert.False(Shows("ExitDoorUIText"));
        // Ordering by y collects the floor-1 batteries before the ones upstairs. GoTo takes the
        // doors whenever a battery is on the other floor.
        foreach (var battery in Pickups("Battery").OrderBy(p => p.transform.position.y))
        {
            GoTo(battery.transform.position);
            Do("press E");
        }
        GoTo(new Vector3(-10.5f, -5, 0));
        Do("press E");
        Assert.True(Shows("PrankText") && Shows("BackPanel"));
        Assert.False(Shows("HUD"));
        Assert.False(_level.Player.enabled);
    }

    [Fact]
    public void Job11ExitMenuButtons()
    {
        Calm();
        // While the are-you-sure panel is open, holding A must leave the player at the starting x
        // of 1.
        Do("click OpenExitPanel", "hold A 0.3");
        Assert.True(Shows("AreYouSurePanel"));
        Assert.Equal(1f, PlayerAt.x);
        Do("click OnNo", "hold A 0.3");
        Assert.False(Shows("AreYouSurePanel"));
        Assert.True(PlayerAt.x < 0);
        // Three batteries are added directly, so the exit door opens and OnRestart can be tested.
        // After the restart the HUD must return and the flashlight must be takeable again.
        for (int i = 0; i < 3; i++) Inventory.Add("Battery");
        WalkTo(-10.5f);
        Do("press E", "click OnRestart", "wait 0.1");
        Assert.True(Shows("HUD"));
        Assert.False(Shows("PrankText") || Shows("BackPanel"));
        WalkTo(-2);
        Do("press E");
        Assert.Contains("Flashlight", Inventory.items);
        WalkTo(11);
        Do("press E");
        Assert.Equal(2, _level.Player.currentFloor);
        Do("click OnYes");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Job12MonsterWandersThenReappearsElsewhere()
    {
        // The private _points field of Wandering is read by reflection, to check the wander
        // targets at x -14 and -4.
        var points = (Vector3[])typeof(Wandering).GetField("_points", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(_level.Monster.GetComponent<Wandering>());
        Assert.Equal(new Vector3(-14, 0, 0), points[0]);
        Assert.Equal(new Vector3(-4, 0, 0), points[1]);
        Do("wait 1");
        // One second in, the monster must have left x -11 while staying on floor 2 at y 0.
        Assert.NotEqual(-11f, MonsterAt.x);
        Assert.Equal(0f, MonsterAt.y);
        Do("wait 4.1");
        Assert.True(_level.Monster.GetComponent<Animator>().GetBool("Spawn"));
        Do("wait 0.6");
        // After about 5.7 s the animator must be in "Appearence", and the monster must stand on a
        // spawn point other than the first.
        Assert.Equal("Appearence", _level.Monster.GetComponent<Animator>().state);
        Assert.Contains(MonsterAt, _level.MonsterSpawnPoints.Skip(1));
    }

    [Fact]
    public void Job13MonsterChasesUntilThePlayerLeavesTheFloor()
    {
        WalkTo(11);
        Do("press E");
        // The player is at x 11 on floor 2, so the monster starts at x 5.6, 5.4 units to the left.
        _level.Monster.TeleportTo(PlayerAt + new Vector3(-5.4f, 0, 0));
        Do("wait 0.1");
        Assert.Contains("sound: scream", _out.ToString());
        Assert.NotEqual(_level.CameraRest, _level["Camera"].transform.position);
        Assert.Equal(Monster.State.Follow, _level.Monster._currState);
        Do("wait 1.8");
        // After 1.9 s the monster must still be at 5.6. It must move right only within the next
        // 0.2 s.
        Assert.Equal(5.6f, MonsterAt.x, 0.01f);
        Do("wait 0.2");
        Assert.True(MonsterAt.x > 5.7f && MonsterAt.y == 0);
        // Leaving through the doors must send the monster back to Wander.
        Do("press E", "wait 0.1");
        Assert.Equal(Monster.State.Wander, _level.Monster._currState);
    }

    [Fact]
    public void Job14DeathThenRespawnWithNothing()
    {
        GoTo(Pickups("Battery").First(p => p.transform.position.y < -4).transform.position);
        Do("press E");
        WalkTo(-2);
        Do("press E");
        // The monster is placed 2 units to the left and 1.5 units up, close enough to kill. The
        // player must be disabled, marked isDead, and leave exactly one Blood object.
        _level.Monster.TeleportTo(PlayerAt + new Vector3(-2, 1.5f, 0));
        Do("wait 0.1");
        Assert.False(_level.Player.enabled);
        Assert.True(_level.Player.GetComponent<Animator>().GetBool("isDead"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Blood"));
        // Five seconds after death, the player must be back at (1, -5, 0) on floor 1 with an empty
        // inventory, and the flashlight and all 3 batteries must be back in the world.
        Do("wait 5");
        Assert.True(_level.Player.enabled);
        Assert.Equal(new Vector3(1, -5, 0), PlayerAt);
        Assert.Equal(1, _level.Player.currentFloor);
        Assert.Empty(Inventory.items);
        Assert.Equal(0.3f, Alpha("BatteryIcon1"));
        Assert.False(_level["HandFlashlight"].activeSelf);
        Assert.Single(Pickups("Flashlight"));
        Assert.Equal(3, Pickups("Battery").Length);
    }

    [Fact]
    public void Job15ItemsAreLaidOutAtStartAndOnRespawn()
    {
        var items = ItemRespawnManager.Instance;
        // Round 0 checks the layout at start. Round 1 checks it after RespawnAllItems plus one
        // step. Each round needs 3 batteries on distinct spots, the used spots to match the
        // battery positions exactly, and colliders enabled only on spots that are not used.
        for (int round = 0; round < 2; round++)
        {
            Assert.Equal(new Vector3(-2, -5, 0), Assert.Single(Pickups("Flashlight")).transform.position);
            var batteries = Pickups("Battery").Select(p => p.transform.position).ToList();
            Assert.Equal(3, batteries.Distinct().Count());
            foreach (var spot in items.batterySpawnPoints)
            {
                Assert.Equal(batteries.Contains(spot.position), items.usedSpawnPoints.Contains(spot));
                Assert.Equal(!items.usedSpawnPoints.Contains(spot), spot.GetComponent<Collider2D>().enabled);
            }
            items.RespawnAllItems();
            Do("wait 0.1");
        }
    }

    [Fact]
    public void Job16GlassCallsTheMonsterAboveIt()
    {
        // Walking onto the glass at x -12.6 must play its sound. Leaving and stepping on it again
        // must leave exactly 4 spawn points, with (-13, -3, 0) last. With D held, the monster must
        // be there 1.6 s later.
        WalkTo(-12.6f);
        Assert.Contains("sound: glass", _out.ToString());
        WalkTo(-10);
        WalkTo(-12.6f);
        Assert.Equal(new Vector3(-13, -3, 0), _level.MonsterSpawnPoints.Last());
        Assert.Equal(4, _level.MonsterSpawnPoints.Count);
        Host.SetKey(KeyCode.D, true);
        Do("wait 1.6");
        Assert.Equal(new Vector3(-13, -3, 0), MonsterAt);
    }

    [Fact]
    public void Job17MonsterBelowTheMapGoesBackToASpawnPoint()
    {
        // The monster is placed at y -4.5. One 0.02 s step must move it onto a spawn point.
        _level.Monster.TeleportTo(new Vector3(-10, -4.5f, 0));
        Do("wait 0.02");
        Assert.Contains(MonsterAt, _level.MonsterSpawnPoints);
    }

    [Fact]
    public void Job18CameraShakesThenRests()
    {
        Calm();
        // While shaking, 0.1 s in, the camera offset must be nonzero in x and within 0.1 on both
        // axes. At 0.6 s the camera must be back at rest.
        CameraShake.Instance.Shake(0.5f, 0.1f);
        Do("wait 0.1");
        var offset = _level["Camera"].transform.position - _level.CameraRest;
        Assert.True(offset.x != 0 && Math.Abs(offset.x) <= 0.1f && Math.Abs(offset.y) <= 0.1f);
        Do("wait 0.5");
        Assert.Equal(_level.CameraRest, _level["Camera"].transform.position);
    }

    [Fact]
    public void Job19GlowSwingsBetweenItsScales()
    {
        // Start values of 9 and 0 are replaced by the first sample. 350 steps of 0.02 s sample 7 s
        // of the swing, which must run from 2 to 4.
        float min = 9, max = 0;
        for (int i = 0; i < 350; i++)
        {
            Do("wait 0.02");
            min = Math.Min(min, _level["Glow"].transform.localScale.x);
            max = Math.Max(max, _level["Glow"].transform.localScale.x);
        }
        Assert.Equal(2f, min, 0.01f);
        Assert.Equal(4f, max, 0.01f);
    }

    [Fact]
    public void Job20KeyMoverTakesOneDirectionAFrame()
    {
        Calm();
        var mover = _level["KeyMover"].transform;
        // W stays held throughout. While A is held too, only x changes and y stays at 5. After A
        // is released (end of "hold"), W alone raises y to 6.8 within 0.2 s.
        Host.SetKey(KeyCode.W, true);
        Do("hold A 0.2");
        Assert.Equal(-1.8f, mover.position.x, 0.01f);
        Assert.Equal(5f, mover.position.y);
        Do("wait 0.2");
        Assert.Equal(6.8f, mover.position.y, 0.01f);
    }

    [Fact]
    public void Job21SoundsLoopOnceAndRejectABadIndex()
    {
        var sounds = _level.Monster.GetComponent<SoundMaker>();
        // The second StartLoop with the loop already running must print nothing. Index 9 must
        // print the error line. After StopLoop, a new StartLoop prints again, so exactly three
        // lines are expected.
        sounds.StartLoop(1);
        sounds.StartLoop(1);
        sounds.MakeSound(9);
        sounds.StopLoop();
        sounds.StartLoop(1);
        Assert.Equal(new[] { "sound: growl (loop)", "SoundTrouble. SoundMaker got wrong index.", "sound: growl (loop)" },
            _out.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void InteractionCountNeverGoesBelowZero()
    {
        var interaction = UnityEngine.Object.FindObjectOfType<InteractionController>();
        // Two exits at a count of zero must leave it at zero. One enter then brightens the icon
        // and one exit dims it.
        interaction.RegisterExit();
        interaction.RegisterExit();
        interaction.RegisterEnter();
        Assert.Equal(1f, Alpha("HandIcon"));
        interaction.RegisterExit();
        Assert.Equal(0.3f, Alpha("HandIcon"));
    }

    [Fact]
    public void BatteryIconsIgnoreExtrasAndRemoveDimsAll()
    {
        var ui = UnityEngine.Object.FindObjectOfType<UIController>();
        // A fourth AddBattery lights no extra icon. A single RemoveBattery dims all three icons.
        for (int i = 0; i < 4; i++) ui.AddBattery();
        Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal(1f, Alpha("BatteryIcon" + i)));
        ui.RemoveBattery();
        Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal(0.3f, Alpha("BatteryIcon" + i)));
    }

    [Fact]
    public void ASecondCooldownDoesNotRestartIt()
    {
        _level["HandFlashlight"].SetActive(true);
        Do("wait 0.02");
        var flashlight = _level["HandFlashlight"].GetComponent<FlashlightController>();
        // The second call comes 3 s after the first. IsCooldown must be false 5.1 s after the
        // first call, so the second call must not restart the timer.
        flashlight.StartCooldown();
        Do("wait 3");
        flashlight.StartCooldown();
        Do("wait 2.1");
        Assert.False(flashlight.IsCooldown);
    }

    [Fact]
    public void UnknownDoorIdWarnsAndMovesNobody()
    {
        Calm();
        // Door id 7 is passed straight to the controller. Pressing E must print the warning and
        // leave the player at the start position (1, -5, 0).
        UnityEngine.Object.FindObjectOfType<TeleportController>().SetTeleportState(true, 7, _level.Player.gameObject);
        Do("press E");
        Assert.Contains("Door with ID 7 not found!", _out.ToString());
        Assert.Equal(new Vector3(1, -5, 0), PlayerAt);
    }

    [Fact]
    public void NoBloodPrefabsMeansNoBlood()
    {
        // With an empty prefab array, SpawnBlood must create no Blood object.
        ItemRespawnManager.Instance.bloodPrefabs = new GameObject[0];
        ItemRespawnManager.Instance.SpawnBlood(PlayerAt);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Blood"));
    }

    [Fact]
    public void ExitDoorCountsTwoOfThreeAndKeepsThePlayerFree()
    {
        Calm();
        // With 2 of 3 batteries, the door reports 2/3. The player must still be able to walk
        // right, past x -10.
        Inventory.Add("Battery");
        Inventory.Add("Battery");
        WalkTo(-10.5f);
        Do("press E");
        Assert.EndsWith("You have 2/3.", _level["ExitDoorText"].GetComponent<Text>().text);
        Do("hold D 0.3");
        Assert.True(PlayerAt.x > -10);
    }
}
