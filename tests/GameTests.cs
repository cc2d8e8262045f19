/*
 * The example scene is played through Program.Run with text commands, and each test checks the
 * printed lines and the state of named objects. xUnit makes a new class instance per test, so each
 * test gets a fresh Program with its own scene, start frame and empty hands. Play clears the
 * captured text first, so each call returns only what its own commands printed. Time passes only
 * through "wait" commands, at 60 frames a second.
 */
using System.IO;
using System.Linq;
using Check;
using Game;
using Game.Puzzles;
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// Each job played through the example's scene, as the engine would run it.
/// </summary>
public class GameTests
{
    private readonly StringWriter _output = new StringWriter();
    private readonly Program _game;

    public GameTests()
    {
        _game = new Program(_output);
    }

    private string Play(params string[] commands)
    {
        _output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            _game.Run(command);
        }
        return _output.ToString();
    }

    private GameObject Find(string name) => _game.objects[name];

    private T Get<T>(string name) => Find(name).GetComponent<T>();

    private IsoCam Cam => _game.player.cam;

    /// <summary>
    /// This throws if the object has no Renderer or its Renderer has no material.
    /// </summary>
    private string Material(string name) => Get<Renderer>(name).material.name;

    [Fact]
    public void ActiveCheckFollowsTheTargetsOwnFlag()
    {
        // The hour hand starts hidden, so the check first reports inactive; installing both
        // pointers through the clock shows it.
        Assert.Equal("checkHand inactive", Play("click checkHand").Trim());
        Assert.Equal("checkHand active", Play("give HourPointer", "give MinutePointer", "click clock", "click checkHand").Trim());
    }

    [Fact]
    public void IfNotInStateFiresOnlyOutsideThatState()
    {
        Assert.Equal("checkChest valid", Play("click checkChest").Trim());
        Assert.Empty(Play("anim Open", "click checkChest"));
    }

    [Fact]
    public void IfNotInStatesIsSilentInAListedStateAndAlwaysFiresForNone()
    {
        Assert.Equal("checkChests valid", Play("click checkChests").Trim());
        Assert.Empty(Play("anim Opening", "click checkChests"));
        // An empty state list has nothing to match, so the check fires.
        Get<IfNotInStates>("checkChests").states = new string[0];
        Assert.Equal("checkChests valid", Play("click checkChests").Trim());
    }

    [Fact]
    public void CreditsShowAfterThirteenSeconds()
    {
        // "wait 12" runs 720 frames and "wait 1" 60 more; the credits must still be hidden after
        // the first and shown after the second.
        Play("wait 12");
        Assert.False(Find("credits").activeSelf);
        Play("wait 1");
        Assert.True(Find("credits").activeSelf);
    }

    [Fact]
    public void ChessSquaresSwapPiecesAndReset()
    {
        Play("click square1");
        Assert.Equal(new[] { Item.King }, _game.player.items);
        Assert.False(Find("kingModel").activeSelf);

        Assert.Equal("square2 valid: King", Play("click square2").Trim());
        Assert.Same(Find("square2").transform, Find("kingModel").transform.parent);
        // The stub's == compares within 1e-5, so float rounding from reparenting doesn't fail
        // this.
        Assert.True(Find("kingModel").transform.position == Find("square2").transform.position);
        Assert.Empty(_game.player.items);

        // square3 holds a Tower; with a Pawn in hand, a click swaps the two.
        Play("give Pawn", "click square3");
        Assert.Equal(new[] { Item.Tower }, _game.player.items);
        Assert.True(Find("pawnModel").activeSelf);
        Assert.False(Find("towerModel").activeSelf);

        // square1 gets its King back though square2, reset after it, last showed that model.
        Play("click door1");
        Assert.True(Find("kingModel").activeSelf);
        Assert.Same(Find("square1").transform, Find("kingModel").transform.parent);
        Assert.True(Find("towerModel").activeSelf);
    }

    [Fact]
    public void ClockSolvesOnceWithBothHandsAtZeroAndResets()
    {
        Transform hour = Find("hourHand").transform, minute = Find("minuteHand").transform;
        // The hour button is pressed before the hands are installed, and the hand must stay at its
        // start angle of 120.
        Play("give HourPointer", "click hourButton");
        Assert.Equal(120, hour.localRotation.eulerAngles.z, 3);

        Play("give MinutePointer", "click clock");
        Assert.True(Find("hourHand").activeSelf && Find("minuteHand").activeSelf);
        Assert.Empty(_game.player.items);

        // Starting from 120 and 240, eight hour presses and five minute presses must bring both
        // hands to zero and print "clock solved" exactly once.
        string output = Play(Enumerable.Repeat("click hourButton", 8).Concat(Enumerable.Repeat("click minuteButton", 5)).ToArray());
        Assert.Equal("clock solved", output.Trim());
        Assert.Equal(0, minute.localRotation.eulerAngles.z, 3);

        Play("click door1");
        Assert.False(Find("hourHand").activeSelf || Find("minuteHand").activeSelf);
        Assert.Equal(120, hour.localRotation.eulerAngles.z, 3);
        Assert.Equal(240, minute.localRotation.eulerAngles.z, 3);

        // Hands stored a whole turn past 330 come back upright a hair under 360.
        hour.localRotation = minute.localRotation = Quaternion.Euler(0, 0, 690);
        Assert.Equal("clock solved", Play("give HourPointer", "give MinutePointer", "click clock", "click hourButton", "click minuteButton").Trim());
    }

    [Fact]
    public void LightsNeedTheFuseThenSolveWithAllLampsOnAndReset()
    {
        // Without the fuse, pressing a button leaves the lamp off.
        Play("click button0");
        Assert.Equal("off", Material("lamp0"));

        Assert.Equal("lights solved", Play("click fuseBox", "click button0", "click button1", "click button3").Trim());
        Assert.All(new[] { "lamp0", "lamp1", "lamp2", "lamp3" }, lamp => Assert.Equal("on", Material(lamp)));

        // After the reset the fuse is out again, so pressing button1 lights nothing.
        Play("click door1", "click button1");
        Assert.All(new[] { "lamp0", "lamp1", "lamp2", "lamp3" }, lamp => Assert.Equal("off", Material(lamp)));
        Assert.False(Get<LightTogglerPuzzle>("lights").fuseInstalled);
    }

    [Fact]
    public void RunesSolveInOrderThenLeadIntoTheNextRoom()
    {
        // The first click zooms into the runes; a wrong order prints nothing and leaves every rune
        // dark.
        Assert.Empty(Play("click runes", "click rune1", "click rune2", "click rune3"));
        Assert.All(new[] { "rune1", "rune2", "rune3" }, rune => Assert.Equal("dark", Material(rune)));

        Assert.Equal("runes solved", Play("click rune2", "click rune3", "click rune1").Trim());
        Vector3 start = _game.player.transform.position;
        // A second click leaves the detail view without moving the player.
        Play("click runes");
        Assert.False(Cam.isInDetail);
        Assert.True(_game.player.transform.position == start);

        // The camera moves over frames, so one second is waited before checking it stands at the
        // vault's mount.
        Play("click runes", "wait 1");
        Assert.True(_game.player.transform.position == Find("vaultEntry").transform.position);
        Assert.Same(Get<Room>("vault"), Cam.currentRoom);
        Assert.True(Cam.transform.position == Find("vaultMount").transform.position);
        Assert.Equal(8, Cam.cam.orthographicSize);
    }

    [Fact]
    public void CameraStartsAtTheHallTurnsAndZooms()
    {
        Assert.True(Cam.transform.position == Find("hallMount").transform.position);
        Assert.Equal(8, Cam.cam.orthographicSize);

        Play("left", "wait 3");
        Assert.Equal(90, Cam.roomAngle);
        Assert.Equal(90, Find("hallPivot").transform.rotation.eulerAngles.y, 2);
        Assert.Equal(new[] { 0f, -3, -3, 0 }, Cam.wallTargetHeights);
        // Wall heights are rounded to 3 places because they move toward their targets in float
        // steps.
        Assert.Equal(new[] { 0f, -3, -3, 0 }, Get<Room>("hall").walls.Select(w => (float)System.Math.Round(w.transform.localPosition.y, 3)));

        // From 90, two right turns give 0 and then 270, so the angle is kept within 0 to 360.
        Play("right", "right");
        Assert.Equal(270, Cam.roomAngle);
        Assert.Equal(new[] { -3f, 0, 0, -3 }, Cam.wallTargetHeights);

        Play("click clock", "wait 1");
        Assert.True(Cam.transform.position == Find("clockMount").transform.position);
        Assert.Equal(2, Cam.cam.orthographicSize);
        Play("click clock", "wait 1");
        Assert.True(Cam.transform.position == Find("hallMount").transform.position);
        Assert.Equal(8, Cam.cam.orthographicSize);
    }

    [Fact]
    public void ThreeDoorsResetTheLevelAfterTheirListeners()
    {
        ThreeDoorPuzzle doors = Get<ThreeDoorPuzzle>("doors");
        bool litWhenListened = false;
        // The listener runs before the reset, so it still sees rune2 lit although the reset then
        // darkens it.
        doors.interact.AddListener(p => litWhenListened = Material("rune2") == "lit");
        Play("click rune2", "click door1");
        Assert.True(litWhenListened);
        Assert.Equal("dark", Material("rune2"));

        // With doReset off, door1 neither calls the doors' listeners nor resets, so rune2 stays
        // lit.
        doors.doReset = false;
        litWhenListened = false;
        Play("click rune2", "click door1");
        Assert.False(litWhenListened);
        Assert.Equal("lit", Material("rune2"));

        // door2 hides doors 1 and 2, and door3 shows them again.
        Play("click door2");
        Assert.False(Find("door1").activeSelf || Find("door2").activeSelf);
        Play("click door3");
        Assert.True(Find("door1").activeSelf && Find("door2").activeSelf);
    }
}
