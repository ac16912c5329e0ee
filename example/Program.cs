// The start: plays Unity's part. It builds the scene in code, registers the prefabs
// and feeds the scripts the commands typed on standard input, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Seconds each frame adds to Time.time and gives as Time.deltaTime; the wait command divides
    /// by it, so "wait 5.5" runs 55 frames.
    /// </summary>
    const float FrameTime = 0.1f;

    public static Node[] Nodes;
    public static Menu BuffMenu;
    public static CameraPan Pan;
    public static MapGen Map;

    static void Main()
    {
        Build();
        string line;
        // Runs until standard input ends; every line, even an unknown or failing one, advances at
        // least one frame.
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// AddComponent on an active object runs Awake and OnEnable at once, so fields set after it,
    /// through Serialize or by assignment, reach the scripts only from Start on, which the closing
    /// frame runs for every script.
    /// </summary>
    public static void Build()
    {
        // Emptying the object list takes every object of an earlier build out of all searches, so
        // each test starts on a fresh scene.
        GameObject.All.Clear();
        RegisterPrefabs();

        var origin = new GameObject("CameraOrigin");
        var camera = new GameObject("Camera");
        camera.transform.parent = origin.transform;
        camera.AddComponent<Camera>();
        Pan = camera.AddComponent<CameraPan>();
        Serialize(Pan, "camOrigin", origin);

        BuffMenu = new GameObject("BuffMenu").AddComponent<Menu>();

        Nodes = new Node[6];
        for (int i = 0; i < Nodes.Length; i++)
        {
            var node = new GameObject("Node" + i);
            // A 3 by 2 grid with nodes 5 apart: Node1 sits at (5, 0, 0), Node4 at (5, 0, 5) and
            // Node5 at (10, 0, 5); the stub camera maps a click at screen (x, y) to world (x, 0,
            // y).
            node.transform.position = new Vector3(i % 3 * 5, 0, i / 3 * 5);
            node.AddComponent<PhotonView>();
            // With centres at least 5 apart, two spheres of radius 2 never overlap, so nodes never
            // trigger each other.
            node.AddComponent<Collider>().radius = 2;
            var selectionGraphic = new GameObject("Selection");
            selectionGraphic.transform.parent = node.transform;
            selectionGraphic.AddComponent<MeshFilter>();
            selectionGraphic.AddComponent<Outline>();
            Nodes[i] = node.AddComponent<Node>();
            Serialize(Nodes[i], "pinMenu", BuffMenu.gameObject);
        }

        var buffManager = new GameObject("BuffManager");
        buffManager.AddComponent<PhotonView>();
        buffManager.AddComponent<BuffManager>().buffMenu = BuffMenu.gameObject;
        new GameObject("SelectionManager").AddComponent<SelectionManager>();

        var player = new GameObject("Player1");
        player.AddComponent<PhotonView>();
        player.AddComponent<PlayerController>();
        player.AddComponent<Clicker>();
        var otherPlayer = new GameObject("Player2");
        otherPlayer.AddComponent<PhotonView>().IsMine = false;
        otherPlayer.AddComponent<PlayerController>();
        // Node4 starts owned by Player2, whose view is not this client's, so it serves as a node
        // another player holds.
        Nodes[4].ClaimNode(otherPlayer.name);

        var mapGen = new GameObject("MapGen");
        mapGen.AddComponent<PhotonView>();
        Map = mapGen.AddComponent<MapGen>();
        Map.lostCity = Prefab("LostCity");
        Map.fountain = Prefab("Fountain");
        Serialize(Map, "PossibleGoalLocations", new List<Node> { Nodes[3], Nodes[5] });

        Engine.Frame(FrameTime);
    }

    // The prefabs in Unity's Resources folder, each with its view, made inactive so its fields are set before it wakes.
    static void RegisterPrefabs()
    {
        // Each entry is a factory, so every Instantiate of a name builds a new object.
        PhotonNetwork.Prefabs["SpeedBuff"] = () => BuffPin("SpeedBuff", "speed");
        PhotonNetwork.Prefabs["HealthBuff"] = () => BuffPin("HealthBuff", "health");
        PhotonNetwork.Prefabs["DamageBuff"] = () => BuffPin("DamageBuff", "damage");
        PhotonNetwork.Prefabs["Spawner"] = () =>
        {
            var spawner = Prefab("Spawner");
            spawner.AddComponent<Spawner_Pin>().MinionBlue = "MinionBlue";
            return spawner;
        };
        PhotonNetwork.Prefabs["MinionBlue"] = () =>
        {
            var minion = Prefab("MinionBlue");
            // A sphere of 0.25 meets a node's sphere of 2 once the minion is within 2.25 of the
            // node's centre.
            minion.AddComponent<Collider>().radius = 0.25f;
            minion.AddComponent<Unit>();
            return minion;
        };
        PhotonNetwork.Prefabs["LostCity"] = () =>
        {
            var lostCity = Prefab("LostCity", "Walls", "Temple");
            // Listed as observed, PunLostCity gets OnPhotonSerializeView from the view's Update on
            // every frame the city is active.
            lostCity.GetComponent<PhotonView>().ObservedComponents.Add(lostCity.AddComponent<PunLostCity>());
            return lostCity;
        };
        PhotonNetwork.Prefabs["Fountain"] = () =>
        {
            var fountain = Prefab("Fountain", "Basin", "Spring");
            fountain.AddComponent<UnhideOnFind>();
            return fountain;
        };
    }

    /// <summary>
    /// Made inactive before any component is added, so no Awake or OnEnable runs until Instantiate
    /// activates it.
    /// </summary>
    static GameObject Prefab(string name, params string[] children)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        prefab.AddComponent<PhotonView>();
        foreach (string child in children)
        {
            new GameObject(child).transform.parent = prefab.transform;
        }
        return prefab;
    }

    static GameObject BuffPin(string name, string stat)
    {
        var pin = Prefab(name);
        pin.AddComponent<Collider>().radius = 2; //as large as its node's: a unit entering the node enters the pin, a ray hits the node made first
        pin.AddComponent<Buffs>().ActionAmount = 2;
        // Runs at once, while the pin is still inactive: the view calls each [PunRPC] BuffStat on
        // the pin's scripts with the stat name as the only argument.
        pin.GetComponent<PhotonView>().RPC("BuffStat", RpcTarget.All, stat);
        return pin;
    }

    // What Unity's inspector does for a [SerializeField] field.
    static void Serialize(object script, string field, object value)
    {
        // Finds only a non-public instance field declared on the script's own type; a wrong name
        // gives null from GetField, and SetValue then throws.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    /// <summary>
    /// Turns one line into a button press or into input state, then runs frames. Input set here
    /// lasts for the first of them, because Engine.Frame clears presses, releases, scroll and
    /// touches at its end; the held flag stays.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Read with the invariant culture, so "0.3" parses the same on any machine; a missing
        // number throws and is reported by the catch below.
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        var buttons = new Dictionary<string, Action>
        {
            ["rotate left"] = Pan.RotateLeft,
            ["rotate right"] = Pan.RotateRight,
            ["rotate stop"] = (Action)Pan.CancelLeft + Pan.CancelRight,
            ["buff speed"] = BuffManager.Instance.EnableSpeedBuff,
            ["buff health"] = BuffManager.Instance.EnableHealthBuff,
            ["buff damage"] = BuffManager.Instance.EnableDamageBuff,
            ["buff spawner"] = BuffManager.Instance.EnableSpawner,
            ["menu open"] = BuffMenu.Open,
            ["menu close"] = BuffMenu.Close,
            ["show"] = Show
        };
        int frames = 1;
        try
        {
            // Button names match on the words rejoined with single spaces, so extra spaces are
            // ignored; an empty line has no words[0] and ends in the catch.
            if (buttons.TryGetValue(string.Join(" ", words), out var button))
            {
                button();
            }
            else if (words[0] == "down" || words[0] == "up")
            {
                Input.mousePosition = new Vector3(Number(1), Number(2), 0);
                // A down sets both the one-frame press and the held flag; an up clears held and
                // sets the one-frame release.
                Input.mouseDown = Input.mouseHeld = words[0] == "down";
                Input.mouseUp = !Input.mouseDown;
            }
            else if (words[0] == "scroll")
            {
                Input.scrollWheel = Number(1);
            }
            else if (words[0] == "pinch")
            {
                // Two touches 1000 + d apart, the second having just moved d: for "pinch 20" they
                // were 1000 apart and are now 1020.
                Input.touches = new[]
                {
                    new Touch { position = new Vector2(0, 100) },
                    new Touch { position = new Vector2(1000 + Number(1), 100), deltaPosition = new Vector2(Number(1), 0) }
                };
            }
            else if (words[0] == "wait")
            {
                // Rounded to whole frames: "wait 1" gives 10, and any wait under 0.05 seconds
                // gives 0, so no frame runs.
                frames = (int)Math.Round(Number(1) / FrameTime);
            }
            else
            {
                Console.WriteLine("unknown command: " + line);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetBaseException().Message);
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    static void Show()
    {
        foreach (Node node in Nodes)
        {
            Console.WriteLine($"{node.name} {node.transform.position} owner {node.OwnerName} selected {node.IsSelected} next {node.GetNextNode(node)?.name} children {Names(node.transform, false)}");
        }
        foreach (Unit unit in Component.FindObjectsOfType<Unit>())
        {
            Console.WriteLine($"unit {unit.transform.position} speed {unit.speed} health {unit.health} damage {unit.damage}");
        }
        Console.WriteLine($"camera field of view {Camera.main.fieldOfView:0.##} origin turn {Camera.main.transform.parent.eulerAngles.y:0.##}");
        Console.WriteLine($"buff menu shown {BuffMenu.gameObject.activeSelf} open {BuffMenu.open} node {BuffManager.Instance.nodeToBuff?.name}");
        Console.WriteLine($"lost city shows {Names(Map.lostCity.transform, true)}; fountain shows {Names(Map.fountain.transform, true)}");
    }

    static string Names(Transform parent, bool shownOnly)
    {
        return string.Join(", ", parent.Cast<Transform>().Where(child => !shownOnly || child.gameObject.activeSelf).Select(child => child.name));
    }
}
