// The engine's part for this example, not part of the game: builds one scene in code, runs the
// stand-in's frame loop and hands on the player's actions typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Check;
using Game;
using Game.Puzzles;
using Interactable;
using Player;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Owns one scene built in code; Run takes one typed command at a time, and objects maps each name
/// given to Make to its object so commands and tests can find it.
/// </summary>
public class Program
{
    /// <summary>
    /// Sixty frames a second: wait turns its seconds into whole frames of this length, so "wait 1"
    /// runs 60 frames.
    /// </summary>
    private const float FrameTime = 1f / 60;

    /// <summary>
    /// Root of everything the frame loop reaches: only active objects under it get Start, Update
    /// and coroutine steps.
    /// </summary>
    private readonly GameObject _scene = new GameObject("scene");
    /// <summary>
    /// A later Make with a name already used replaces the entry, so every name must be unique to
    /// stay reachable.
    /// </summary>
    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public readonly PlayerController player;
    /// <summary>
    /// The one animator that "anim" commands set and both chest checks read.
    /// </summary>
    private readonly Animator _chest;
    private readonly TextWriter _output;

    /// <summary>
    /// Reads standard input to its end, one command per line; scene time moves only on "wait"
    /// commands.
    /// </summary>
    public static void Main()
    {
        Program game = new Program(Console.Out);
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            game.Run(line);
        }
    }

    /// <summary>
    /// Every field is wired before the single frame step at the end, so each Start already sees its
    /// references set.
    /// </summary>
    public Program(TextWriter output)
    {
        _output = output;
        Room hall = MakeRoom("hall", 0);
        Room vault = MakeRoom("vault", 30);
        // hallEntry lands at (0, 0, -2) in the world, where the player also starts; the doors'
        // listener sends the player back here.
        Transform hallEntry = Make("hallEntry", hall.transform, 0, 0, -2).transform;

        IsoCam cam = Add<IsoCam>("camera", _scene.transform);
        // The camera component sits on IsoCam's own object; Show reads its orthographicSize.
        cam.cam = cam.gameObject.AddComponent<Camera>();
        player = Add<PlayerController>("player", _scene.transform, 0, 0, -2);
        player.cam = cam;
        // GameController.Start passes startRoom to cam.Init on the first frame, so both fields
        // must be set before that step.
        GameController game = Add<GameController>("game", _scene.transform);
        game.cam = cam;
        game.startRoom = hall;
        // Everything parented to level sits under the game object, so GameController.ResetGame
        // reaches it; the rooms, player, camera and outro lie outside it.
        Transform level = game.transform;

        // Three squares share one model of each piece.
        GameObject[] models = { Make("kingModel", level), Make("towerModel", level), Make("pawnModel", level) };
        ChessSpotInteractible[] squares = new ChessSpotInteractible[3];
        for (int i = 0; i < 3; i++)
        {
            models[i].SetActive(false);
            // The name is declared inside the loop body, so each listener reports its own square.
            string name = "square" + (i + 1);
            squares[i] = Add<ChessSpotInteractible>(name, level, i, 0, 2);
            squares[i].modelPosition = squares[i].transform;
            squares[i].kingModel = models[0];
            squares[i].towerModel = models[1];
            squares[i].pawnModel = models[2];
            // This prints the square's name and the piece it was given whenever its valid event
            // fires.
            squares[i].valid.AddListener(piece => Say($"{name} valid: {piece}"));
        }
        squares[0].piece = ChessSpotInteractible.ChessPiece.King;
        squares[1].wantedPiece = ChessSpotInteractible.ChessPiece.King;
        squares[2].piece = ChessSpotInteractible.ChessPiece.Tower;

        ClockPuzzle clock = AddPuzzle<ClockPuzzle>("clock", level, -3, 0);
        clock.hourPointer = Make("hourHand", clock.transform);
        clock.minutePointer = Make("minuteHand", clock.transform);
        clock.hourPointer.transform.localRotation = Quaternion.Euler(0, 0, 120);
        clock.minutePointer.transform.localRotation = Quaternion.Euler(0, 0, 240);
        clock.hourPointer.SetActive(false);
        clock.minutePointer.SetActive(false);
        // Puzzle.FireInteract toggles the detail view first, so one click on the clock both zooms
        // and runs CheckItems.
        clock.interact.AddListener(clock.CheckItems);
        Clickable(Make("hourButton", clock.transform), p => clock.MoveHour());
        Clickable(Make("minuteButton", clock.transform), p => clock.MoveMinute());

        LightTogglerPuzzle lights = AddPuzzle<LightTogglerPuzzle>("lights", level, 3, 0);
        lights.on = new Material { name = "on" };
        lights.off = new Material { name = "off" };
        for (int i = 0; i < 4; i++)
        {
            // button is a fresh copy on each pass; capturing i would give all four lambdas the one
            // loop variable.
            int button = i;
            lights.lamps[i] = new LightTogglerPuzzle.Lamp { renderer = Add<Renderer>("lamp" + i, lights.transform, i, 1, 0) };
            Clickable(Make("button" + i, lights.transform), p => lights.Press(button));
        }
        Clickable(Make("fuseBox", lights.transform), p => lights.InstallFuse());

        RunePuzzle runes = AddPuzzle<RunePuzzle>("runes", level, 0, 5);
        runes.next = vault;
        runes.entry = Make("vaultEntry", vault.transform, 0, 0, -2).transform;
        Material lit = new Material { name = "lit" }, dark = new Material { name = "dark" };
        for (int i = 1; i <= 3; i++)
        {
            RuneDoorInteractible rune = Add<RuneDoorInteractible>("rune" + i, runes.transform, i, 1, 0);
            // The Renderer goes on the rune's own object, where Show and the tests' Material
            // helper look for it.
            rune.gameObject.AddComponent<Renderer>();
            rune.activeMaterial = lit;
            rune.inactiveMaterial = dark;
        }
        // The solution is picked from objects by name, so it depends on the names made in the loop
        // above: rune2, then rune3, then rune1.
        runes.solution.AddRange(new[] { objects["rune2"], objects["rune3"], objects["rune1"] });

        ThreeDoorPuzzle doors = AddPuzzle<ThreeDoorPuzzle>("doors", level, 0, -5);
        // With zoomIn off, Puzzle.FireInteract skips the detail-view toggle for the doors.
        doors.zoomIn = false;
        doors.gameController = game;
        doors.player = player;
        // ResetableInteractibleObject.FireInteract invokes interact listeners before Interacted,
        // so this listener moves the player to hallEntry and the camera to the hall before the
        // puzzle's own handling.
        doors.interact.AddListener(p =>
        {
            p.SetPosition(hallEntry);
            p.cam.SwitchRoom(hall);
        });
        doors.toHide = new[]
        {
            Clickable(Make("door1", doors.transform), p => doors.ResetGame()),
            Clickable(Make("door2", doors.transform), p => doors.Hide())
        };
        // door3 is kept out of toHide; the doors test clicks it to bring the other two back.
        Clickable(Make("door3", doors.transform), p => doors.Show());

        ActiveCheck checkHand = Add<ActiveCheck>("checkHand", level);
        // The hour hand starts inactive (see above), so the check starts out seeing an inactive
        // target.
        checkHand.target = clock.hourPointer;
        checkHand.active.AddListener(() => Say($"checkHand active"));
        checkHand.inactive.AddListener(() => Say($"checkHand inactive"));
        Clickable(checkHand.gameObject, p => checkHand.Process());
        _chest = Add<Animator>("chest", level);
        // The chest starts in "Closed", so neither check below matches an "Open" state until an
        // "anim" command changes it.
        _chest.Play("Closed");
        IfNotInState checkChest = Add<IfNotInState>("checkChest", level);
        checkChest.animator = _chest;
        checkChest.state = "Open";
        checkChest.valid.AddListener(() => Say($"checkChest valid"));
        Clickable(checkChest.gameObject, p => checkChest.Process());
        IfNotInStates checkChests = Add<IfNotInStates>("checkChests", level);
        checkChests.animator = _chest;
        checkChests.states = new[] { "Open", "Opening" };
        checkChests.valid.AddListener(() => Say($"checkChests valid"));
        Clickable(checkChests.gameObject, p => checkChests.Process());

        // The outro hangs off the scene root, not level, so a level reset leaves it alone.
        Outro outro = Add<Outro>("outro", _scene.transform);
        outro.canvas = Make("credits", outro.transform);
        outro.canvas.SetActive(false);

        // The scene has loaded: the first frame starts it.
        FrameLoop.Step(_scene, FrameTime);
    }

    public void Run(string line)
    {
        // Empty pieces are dropped, so repeated spaces don't count as words; argument is the
        // second word only when there are exactly two.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length == 2 ? words[1] : null;
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            // The ToString check turns away text that parses to an item under another spelling,
            // such as a number standing for a named item.
            case "give" when Enum.TryParse(argument, out Item item) && item.ToString() == argument:
                player.AddItem(item);
                break;
            // Only names registered through Make can be clicked; an unknown name fails the guard
            // and falls to default.
            case "click" when argument != null && objects.TryGetValue(argument, out GameObject target):
                // activeInHierarchy also refuses objects whose own flag is set but whose parent is
                // hidden.
                if (!target.activeInHierarchy)
                {
                    Say($"{argument} is hidden");
                }
                else if (target.GetComponent<IInteractable>() is IInteractable interactable)
                {
                    interactable.FireInteract(player);
                }
                else
                {
                    Say($"{argument} can't be clicked");
                }
                break;
            case "left" when argument == null:
                player.cam.RotateLeft();
                break;
            case "right" when argument == null:
                player.cam.RotateRight();
                break;
            case "anim" when argument != null:
                _chest.Play(argument);
                break;
            // The invariant culture makes "0.5" read the same on every machine; seconds are
            // rounded to whole frames, so "wait 0.001" runs none and a negative wait runs none.
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                FrameLoop.Run(_scene, seconds, FrameTime);
                break;
            case "show" when argument == null:
                Show();
                break;
            // This also catches known commands whose argument count or guard did not fit.
            default:
                Say($"unknown command, name or item: {line}");
                break;
        }
    }

    /// <summary>
    /// For each named object this prints its own active flag rather than activeInHierarchy, its
    /// world pose and any material, then the held items and the camera state.
    /// </summary>
    private void Show()
    {
        foreach (GameObject o in objects.Values)
        {
            // An object without a Renderer, or with a Renderer but no material, prints no
            // material.
            Material material = o.GetComponent<Renderer>()?.material;
            Say($"{o.name} {(o.activeSelf ? "active" : "hidden")} at {o.transform.position} turned {o.transform.rotation.eulerAngles}{(material == null ? "" : " " + material.name)}");
        }
        IsoCam cam = player.cam;
        Say($"items: {string.Join(", ", player.items)}");
        Say($"camera: room {cam.currentRoom.gameObject.name}, detail view {cam.isInDetail}, size {cam.cam.orthographicSize:F2}");
    }

    private void Say(FormattableString line)
    {
        // Invariant formatting keeps the decimal point a dot on any machine, which the text the
        // tests compare relies on.
        _output.WriteLine(FormattableString.Invariant(line));
    }

    /// <summary>
    /// The parent is set first, so x, y and z are local to it; because SetParent keeps the world
    /// rotation, a child made under a turned parent starts unturned in the world.
    /// </summary>
    private GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, z);
        objects[name] = o;
        return o;
    }

    private T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        // AddComponent builds T with new, hence the parameterless-constructor constraint.
        return Make(name, parent, x, y, z).AddComponent<T>();
    }

    private T AddPuzzle<T>(string name, Transform level, float x, float z) where T : Puzzle, new()
    {
        T puzzle = Add<T>(name, level, x, 0, z);
        // The clock, for example, at (-3, 0, 0) in level, gets its mount at (-3, 2, -3), looking
        // on at size 2.
        puzzle.cameraMount = Make(name + "Mount", puzzle.transform, 0, 2, -3).transform;
        puzzle.cameraSize = 2;
        // Each puzzle's solved event prints "<name> solved", the line the tests compare.
        puzzle.solved.AddListener(() => Say($"{name} solved"));
        return puzzle;
    }

    /// <summary>A plain clickable whose listener does the work.</summary>
    private GameObject Clickable(GameObject target, UnityAction<PlayerController> onClick)
    {
        target.AddComponent<ResetableInteractibleObject>().interact.AddListener(onClick);
        // The object itself comes back, so callers can store it, as doors.toHide does.
        return target;
    }

    private Room MakeRoom(string name, float x)
    {
        Room room = Add<Room>(name, _scene.transform, x, 0, 0);
        room.cameraPivot = Make(name + "Pivot", room.transform).transform;
        // The mount is 10 out on -x and -z and 10 up from the pivot at the room's centre, so
        // turning the pivot swings the camera around the room.
        room.cameraMount = Make(name + "Mount", room.cameraPivot, -10, 10, -10).transform;
        room.cameraMount.localRotation = Quaternion.Euler(35, 45, 0);
        room.cameraSize = 8;
        room.wallOffset = -3;
        // Walls 0 to 3 stand south, west, north and east; the camera starts at the south-west corner.
        float[] xs = { 0, -5, 0, 5 }, zs = { -5, 0, 5, 0 };
        for (int i = 0; i < 4; i++)
        {
            room.walls.Add(Make(name + "Wall" + i, room.transform, xs[i], 0, zs[i]));
        }
        return room;
    }
}
