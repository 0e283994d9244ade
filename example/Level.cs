/*
 * Builds the playable level in code: Lay creates the scene's objects by name through Make, adds
 * the game's components, and fills their serialized fields by reflection through Wire. Lay works
 * in an order where each object is made before any field that points at it is set. Make records
 * each object in a name lookup, and the indexer reads that lookup so the host can find objects to
 * print. Build resets the host first and then steps one frame, so the new components are set up
 * before any command runs. The public fields hold the player, the monster, the exit menu, the
 * monster spawn points and the camera's rest position for the host to read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level, built in code from the game's components and wired as a loaded scene would be.
/// Floor 1 stands at y -5, floor 2 at y 0; both run from x -14 to 14 between SolidTiles walls.
/// </summary>
public class Level
{
    /// <summary>
    /// One simulated frame in seconds (1/50). The host rounds every timed command to a whole number
    /// of these frames.
    /// </summary>
    public const float Frame = 0.02f;

    /// <summary>
    /// Filled by Make. A second object made with the same name replaces the first one here.
    /// </summary>
    private readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
    public PlayerController Player;
    public Monster Monster;
    public ExitUIController ExitMenu;
    public List<Vector3> MonsterSpawnPoints;
    public Vector3 CameraRest;

    /// <summary>
    /// Throws KeyNotFoundException for any name that Make never registered.
    /// </summary>
    public GameObject this[string name] => _objects[name];

    public static Level Build()
    {
        // Reset comes first so that objects from an earlier Build leave the scene before new ones
        // are made.
        Host.Reset();
        var level = new Level();
        level.Lay();
        // This one frame runs Awake and Start for the behaviours on active objects, so the first
        // printed state already shows their setup.
        Host.Step(Frame);
        return level;
    }

    private void Lay()
    {
        int solidTiles = LayerMask.NameToLayer("SolidTiles");
        // There are two walls per floor. A box 1 wide centred at x 14.5 spans 14 to 15, and its
        // mirror at -14.5 spans -15 to -14, which leaves x -14 to 14 open.
        foreach (float y in new[] { -5f, 0f })
        {
            foreach (float x in new[] { -14.5f, 14.5f })
            {
                Make("Wall", x, y, null, 1, 4).layer = solidTiles;
            }
        }

        var camera = Make("Camera", 0, -2.5f);
        camera.tag = "MainCamera";
        // CameraRest keeps the resting position, z -10 included, so Show can print any
        // displacement of the camera as an offset from it.
        camera.transform.position = CameraRest = new Vector3(0, -2.5f, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();

        var hud = Make("HUD", 0, 0);
        var handIcon = Make("HandIcon", 0, 0, hud).AddComponent<Image>();
        handIcon.transform.localScale = new Vector3(2, 2, 1);
        // These HUD texts start inactive. Show lists an object only while it is active in the
        // hierarchy.
        var nothingHere = Make("NothingHereText", 0, 0, hud, active: false);
        var flashlightText = Make("FlashlightText", 0, 0, hud, active: false);
        var batteryIcons = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            // BatteryIcon1 to BatteryIcon3 sit at x 0, 1 and 2. Show counts an icon as lit only
            // when its image alpha is exactly 1.
            batteryIcons[i] = Make("BatteryIcon" + (i + 1), i, 0, hud).AddComponent<Image>();
        }
        var exitDoorUIText = Make("ExitDoorUIText", 0, 0, hud, active: false);
        // ExitDoorText is a child of ExitDoorUIText, so hiding the parent hides it too. Show
        // prints its text only while the parent is active.
        var exitDoorText = Make("ExitDoorText", 0, 0, exitDoorUIText).AddComponent<Text>();
        var prankText = Make("PrankText", 0, 0, active: false);
        var backPanel = Make("BackPanel", 0, 0, active: false);
        var areYouSure = Make("AreYouSurePanel", 0, 0, active: false);

        var manager = Make("GameManager", 0, 0);
        Wire(manager.AddComponent<InteractionController>(), "handIcon", handIcon, "nothingHereText", nothingHere);
        var ui = Wire(manager.AddComponent<UIController>(), "batteryIcons", batteryIcons);
        var texts = Wire(manager.AddComponent<FlashlightTextController>(), "flashlightText", flashlightText);
        // GetField matches names exactly, so the escaped character in this name must stay as
        // written for Wire to find the field. Curtain1 on floor 1 starts inactive; Curtain2 on
        // floor 2 starts active.
        Wire(manager.AddComponent<FloorController>(), "floors\u0421urtains",
            new[] { Make("Curtain1", 0, -5, active: false), Make("Curtain2", 0, 0) });
        // Each entry pairs a door with a point on the other floor. Door1 at (11, -5) has
        // DoorPoint2 at (11, -1) and floorTo 2; Door2 at (11, 0) has DoorPoint1 at (11, -6) and
        // floorTo 1.
        var teleport = Wire(manager.AddComponent<TeleportController>(), "doorData", new List<Door>
        {
            new Door { id = 1, doorObject = Door(1, 11, -5), teleportPoint = Make("DoorPoint2", 11, -1).transform, floorTo = 2 },
            new Door { id = 2, doorObject = Door(2, 11, 0), teleportPoint = Make("DoorPoint1", 11, -6).transform, floorTo = 1 }
        });
        // The DoorTrigger components only exist once Door has run inside the list above, so this
        // loop must come after it.
        foreach (var door in new[] { "Door1", "Door2" })
        {
            Wire(this[door].GetComponent<DoorTrigger>(), "teleportController", teleport);
        }

        var items = manager.AddComponent<ItemRespawnManager>();
        // Prefabs stay outside the scene. The Pickup and Blood tags set on these prefabs are the
        // tags Show searches for.
        items.flashlightPrefab = Pickup("Flashlight");
        items.batteryPrefab = Pickup("Battery");
        items.bloodPrefabs = new[] { Host.MakePrefab("Blood") };
        items.bloodPrefabs[0].tag = "Blood";
        items.flashlightSpawnPoint = Make("FlashlightSpawnPoint", -2, -5).transform;
        var spots = new List<Transform>();
        // Five spots: three on floor 1 (y -5) and two on floor 2 (y 0). Each is named BatterySpot1
        // to BatterySpot5 from the list's count before its Add.
        foreach (var (x, y) in new[] { (-5f, -5f), (4f, -5f), (7f, -5f), (-10f, 0f), (-2f, 0f) })
        {
            var spot = Make("BatterySpot" + (spots.Count + 1), x, y, null, 1, 1);
            spot.AddComponent<SpawnPointInteraction>();
            spots.Add(spot.transform);
        }
        items.batterySpawnPoints = spots.ToArray();

        // The host moves only objects that have a Rigidbody2D. It tests a collider pair only when
        // at least one side has a body, so the player's contacts with doors, spots and zones
        // depend on this component.
        var player = Make("Player", 1, -5, null, 1, 2);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        Sounds(player, "pickup");
        // The hand starts inactive, so its Light child is inactive in the hierarchy until the hand
        // is shown.
        var hand = Make("HandFlashlight", -0.5f, 0, player, active: false);
        var flashlight = hand.AddComponent<FlashlightController>();
        // Light is a child of the player and so shares the player's body. The host therefore never
        // tests Light against the player's own box.
        Wire(Make("Light", -2.5f, 0, hand, 4, 1).AddComponent<LightObjController>(), "handFlashlight", flashlight);
        // Wired after the hand, teleport, UI and text controllers so each value already exists.
        // ExitMenu below needs Player in turn.
        Player = Wire(player.AddComponent<PlayerController>(), "animator", player.AddComponent<Animator>(),
            "handFlashlight", hand, "teleportController", teleport, "respawnPoint", Make("RespawnPoint", 1, -5).transform,
            "uiController", ui, "flashlightTextController", texts);

        var icon = Make("FlashlightIcon", 0, 0, hud).AddComponent<Image>();
        // The sprite names are what Show prints as the flashlight icon.
        Wire(icon.gameObject.AddComponent<FlashlightUI>(), "flashlight", flashlight, "flashlightUI", icon,
            "on", new Sprite { name = "flashlight on" }, "off", new Sprite { name = "flashlight off" });
        ExitMenu = Wire(manager.AddComponent<ExitUIController>(), "areUSurePanel", areYouSure, "exitDoorUI", hud,
            "player", Player, "prankUITetx", prankText, "backPanel", backPanel);
        Wire(Make("ExitDoor", -10.5f, -5, null, 2, 2).AddComponent<ExitDoorController>(), "exitDoorUIText", exitDoorUIText,
            "exitDoorUI", hud, "exitDoorText", exitDoorText, "prankUITetx", prankText, "backPanel", backPanel);
        Make("HideZone", -8, -5, null, 2, 2).AddComponent<HideZoneController>();
        var glass = Make("Glass", -13, -5, null, 1, 1);
        Sounds(glass, "glass");
        glass.AddComponent<GlassTrigger>();

        // The monster starts on floor 2 at the first spawn point, x -11, with a box 10 by 3.
        var monster = Make("Monster", -11, 0, null, 10, 3);
        Sounds(monster, "steps", "growl", "spawn", "hurt", "scream");
        monster.AddComponent<Animator>();
        monster.AddComponent<Following>();
        // These heights, -5 and 0, are the two floor levels laid above.
        Wire(monster.AddComponent<Wandering>(), "_floorHeights", new List<float> { -5f, 0f });
        monster.AddComponent<Spawning>();
        MonsterSpawnPoints = new List<Vector3> { new Vector3(-11, 0, 0), new Vector3(-6, 0, 0), new Vector3(-1, 0, 0) };
        Monster = Wire(monster.AddComponent<Monster>(), "_spawnPoints", MonsterSpawnPoints);
        Monster.CameraShakeDuration = 0.5f;

        Make("Glow", 0, 3).AddComponent<GlowController>();
        Make("KeyMover", 0, 5).AddComponent<SimpleKeyMovement>();
    }

    private GameObject Make(string name, float x, float y, GameObject parent = null, float width = 0, float height = 0, bool active = true)
    {
        var obj = new GameObject(name);
        // Parenting comes before localPosition, so x and y are relative to the parent when one is
        // given.
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = new Vector3(x, y, 0);
        obj.SetActive(active);
        // A width of 0, the default, adds no collider. Otherwise the box gets width and height as
        // its size.
        if (width > 0) obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        _objects[name] = obj;
        return obj;
    }

    private GameObject Door(int id, float x, float y)
    {
        var door = Make("Door" + id, x, y, null, 1, 2);
        door.AddComponent<DoorTrigger>().doorId = id;
        return door;
    }

    private static GameObject Pickup(string itemId)
    {
        var pickup = Host.MakePrefab(itemId);
        pickup.tag = "Pickup";
        pickup.AddComponent<BoxCollider2D>();
        pickup.AddComponent<PickupItemController>().itemId = itemId;
        return pickup;
    }

    /// <summary>
    /// Each clip is a bare AudioClip named after its string, and the list goes into SoundMaker's
    /// _sounds field.
    /// </summary>
    private static void Sounds(GameObject owner, params string[] clips) =>
        Wire(owner.AddComponent<SoundMaker>(), "_sounds", clips.Select(c => new AudioClip { name = c }).ToList());

    /// <summary>
    /// Sets serialized fields by name, private ones too, as the scene file would.
    /// </summary>
    private static T Wire<T>(T component, params object[] fieldsAndValues)
    {
        // Arguments alternate field name and value. The lookup uses the static type T, which finds
        // T's own private fields but not private fields declared in a base class. A name that T
        // does not have makes GetField return null, and SetValue then throws.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            typeof(T).GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fieldsAndValues[i + 1]);
        }
        return component;
    }
}
