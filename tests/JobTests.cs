// One test a job of ../shared/JOBS.md, through the start's scene and commands, then the rules the jobs rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so every test starts on a scene Build has just made.
/// </summary>
public class JobTests
{
    static Node[] Nodes => Program.Nodes;

    static GameObject Panel => Program.BuffMenu.gameObject;

    static Unit[] Units => Component.FindObjectsOfType<Unit>();

    public JobTests()
    {
        Program.Build();
    }

    /// <summary>
    /// Returns what the action writes to standard output, swapping the console writer out and back.
    /// </summary>
    static string Printed(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// Each command runs as a typed line would, frames included.
    /// </summary>
    static string Run(params string[] commands) => Printed(() => Array.ForEach(commands, Program.Command));

    static int Count(Node node, string child) => node.transform.Cast<Transform>().Count(c => c.name == child);

    /// <summary>
    /// True when any direct child of the find is active, that is, when the find is revealed.
    /// </summary>
    static bool Shows(GameObject find) => find.transform.Cast<Transform>().Any(child => child.gameObject.activeSelf);

    [Fact]
    public void MapSetUpPutsTheFindsOnTheGoalNodesHidden()
    {
        Assert.Same(Nodes[3].transform, Program.Map.lostCity.transform.parent);
        Assert.Same(Nodes[5].transform, Program.Map.fountain.transform.parent);
        Assert.False(Shows(Program.Map.lostCity));
        Assert.False(Shows(Program.Map.fountain));

        Program.Map.GetComponent<PhotonView>().IsMine = false;
        // Start runs again with the map's view marked as another client's; exactly one PunLostCity
        // must still exist afterward.
        typeof(MapGen).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Program.Map, null);
        Assert.Single(Component.FindObjectsOfType<PunLostCity>());
    }

    [Fact]
    public void LostCitySyncHidesItsChildren()
    {
        // One frame after a child of the lost city is switched on by hand, the city's synchronised
        // state must have hidden it again.
        Program.Map.lostCity.transform.Cast<Transform>().First().gameObject.SetActive(true);
        Run("wait 0.1");
        Assert.False(Shows(Program.Map.lostCity));
    }

    [Fact]
    public void ClaimingNodesMakesThePlayerOwnerAndOpensTheirMenu()
    {
        // Clicks Node0 at the origin, then Node1 at (5, 0, 0).
        Run("down 0 0", "down 5 0");
        Assert.Equal("Player1", Nodes[0].OwnerName);
        Assert.Equal("Player1", Nodes[1].OwnerName);
        Assert.Same(Nodes[1], BuffManager.Instance.nodeToBuff);
        Assert.True(Panel.activeSelf);
    }

    [Fact]
    public void NoClaimOnAnotherPlayersNodeAndNoMenuOnAPin()
    {
        var otherPlayer = Nodes[4].Owner;
        // Screen (5, 5) hits Node4, which Player2 owns.
        Assert.Contains("that node is already owned", Run("down 5 5"));
        Assert.Same(otherPlayer, Nodes[4].Owner);
        Assert.False(Panel.activeSelf);

        // After a pin is placed on Node0, Node1 is clicked and the menu closed; a click on Node0
        // again must select it without reopening the menu.
        Run("down 0 0", "buff speed", "down 5 0", "menu close", "down 0 0");
        Assert.True(Nodes[0].IsSelected);
        Assert.False(Panel.activeSelf);
    }

    [Fact]
    public void SelectingANodeDeselectsTheOneBefore()
    {
        Run("down 0 0", "down 5 0");
        Assert.False(Nodes[0].IsSelected);
        Assert.Null(Nodes[0].GetComponentInChildren<MeshFilter>());
        Assert.True(Nodes[1].IsSelected);
        Assert.NotNull(Nodes[1].GetComponentInChildren<MeshFilter>());
    }

    [Fact]
    public void ReleasingNearAnotherNodeLeadsThePathThere()
    {
        // Screen (6, 1) is about 1.41 from Node1's centre, inside its radius of 2.
        Run("down 0 0", "up 6 1");
        Assert.Same(Nodes[1], Nodes[0].GetNextNode(Nodes[0]));
    }

    [Fact]
    public void AReleaseOnTheSelectedNodeSetsNoPathAndANewPathReplacesTheOld()
    {
        Run("down 5 0", "up 5 0");
        Assert.Empty(Nodes[1].assignedPath);

        // Node0's path first leads to Node1, then a release at (0, 5), over Node3, replaces it.
        Run("down 0 0", "up 5 0", "down 0 0", "up 0 5");
        Assert.Equal(new[] { Nodes[3] }, Nodes[0].assignedPath);
    }

    [Fact]
    public void EachButtonPutsOnePinAndClosesTheMenu()
    {
        Run("down 0 0", "buff speed", "down 5 0", "buff spawner");
        Assert.Equal(1, Count(Nodes[0], "SpeedBuff"));
        Assert.Equal(1, Count(Nodes[1], "Spawner"));
        Assert.False(Panel.activeSelf);

        var view = BuffManager.Instance.GetComponent<PhotonView>();
        view.IsMine = false;
        // A damage RPC on a view marked as another client's must place no pin.
        view.RPC("RPC_DamageBuff", RpcTarget.All);
        Assert.Equal(0, Count(Nodes[1], "DamageBuff"));
    }

    [Fact]
    public void SpawnerMakesAMinionEveryFiveSeconds()
    {
        // "wait 5.5" is 55 frames, time for one minion; 5 seconds more makes the second.
        Run("down 0 0", "buff spawner", "wait 5.5");
        Assert.Single(Units);
        Run("wait 5");
        Assert.Equal(2, Units.Length);
    }

    [Fact]
    public void UnitsWalkThePathAndOpenTheMenuOfAFreeNode()
    {
        Run("down 0 0", "buff spawner", "up 5 0", "wait 7");
        // The minion walks from Node0 toward Node1; its 0.25 sphere first meets Node1's sphere of
        // 2 at x 2.75, inside the asserted range.
        Assert.InRange(Units.Single().transform.position.x, 2.5f, 3);
        Assert.Same(Nodes[1], BuffManager.Instance.nodeToBuff);
        Assert.True(Panel.activeSelf);
    }

    [Fact]
    public void BuffPinsRaiseTheStatOfUnitsThatEnterOrAreHandedIn()
    {
        // Node1 gets a speed pin of amount 2 and a path on to Node2, and Node0 gets a spawner
        // whose path leads to Node1; the minion's speed goes from 2 to 4.
        Run("down 5 0", "buff speed", "down 0 0", "buff spawner", "up 5 0", "down 5 0", "up 10 0", "wait 8");
        var unit = Units.Single();
        Assert.Equal(4, unit.speed);

        // Handing the unit to the pin directly adds the amount again: 4 + 2 = 6.
        Nodes[1].GetComponentInChildren<Buffs>().OnBuffEnter(unit);
        Assert.Equal(6, unit.speed);
    }

    [Fact]
    public void AnUnknownStatNameLogsAWarning()
    {
        Run("down 0 0", "buff health");
        var pin = Nodes[0].GetComponentInChildren<Buffs>();
        // "armour" names no stat the pin knows.
        Assert.Contains("You passed a bad value", Printed(() => pin.GetComponent<PhotonView>().RPC("BuffStat", RpcTarget.All, "armour")));
    }

    [Fact]
    public void OwnUnitReachingTheFountainRevealsIt()
    {
        // The minion goes from Node2 at (10, 0, 0) to Node5 at (10, 0, 5), where the fountain was
        // placed.
        Run("down 10 0", "buff spawner", "up 10 5", "wait 7");
        Assert.True(Shows(Program.Map.fountain));
        Assert.False(Shows(Program.Map.lostCity));
    }

    [Fact]
    public void WheelAndPinchZoomBothWaysAndButtonsTurnTheOrigin()
    {
        Run("scroll 0.3");
        Assert.Equal(5, Camera.main.fieldOfView, 3);
        Run("pinch 20");
        Assert.Equal(3, Camera.main.fieldOfView, 3);
        Run("pinch -20");
        Assert.Equal(5, Camera.main.fieldOfView, 3);

        Run("rotate left", "wait 1", "rotate stop");
        Assert.Equal(11, Camera.main.transform.parent.eulerAngles.y, 3);
        Run("rotate right", "rotate stop");
        Assert.Equal(10, Camera.main.transform.parent.eulerAngles.y, 3);
    }

    [Fact]
    public void ZoomIsClampedAtBothEnds()
    {
        // A full scroll must leave the field of view exactly at zoomOutMin, and a wide closing
        // pinch exactly at zoomOutMax.
        Run("scroll 1");
        Assert.Equal(Program.Pan.zoomOutMin, Camera.main.fieldOfView);
        Run("pinch -100");
        Assert.Equal(Program.Pan.zoomOutMax, Camera.main.fieldOfView);
    }

    [Fact]
    public void MenuOpenAndCloseKeepOpenInStep()
    {
        Run("menu open");
        Assert.True(Panel.activeSelf && Program.BuffMenu.open);
        Run("menu close");
        Assert.False(Panel.activeSelf || Program.BuffMenu.open);

        // Switching the panel on directly, not through the menu's Open, must also set open.
        Panel.SetActive(true);
        Assert.True(Program.BuffMenu.open);
    }
}
