// The player's input as the device would give it: UI presses, drags on the play area, typing
// and keys, and a look at what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStub;

/// <summary>
/// Acts as the player from outside the game and reads the screen back as text. Click, Drag, Type
/// and Key each make one input and then advance the engine with Engine.Step, so the input's effects
/// have run before the next call. Show turns the active panels into "panel" lines and, during a
/// round, adds a score line, one line per board row and the ball counts. Board turns box positions
/// back into grid cells using the constants in Scenes. panelWords decides both which objects Show
/// lists as panels and where Texts stops descending into children.
/// </summary>
public static class Player
{
    /// <summary>A button's onClick: calls Type.Method (or Type[n].Method for the n-th) on an active
    /// component of that type, with arg converted to the parameter's type. Returns what happened.</summary>
    public static string Click(string target, string arg = null)
    {
        // The last dot splits off the method, so "Main_Panel[1].Show" gives the type part
        // "Main_Panel[1]" and the method "Show".
        int dot = target.LastIndexOf('.');
        if (dot < 0) return "refused: write Type.Method";
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        int index = 0;
        int bracket = typeName.IndexOf('[');
        // "X[1]" gives index 1 and type "X". A bracket at position 0 is not read, and int.Parse
        // throws on a non-number inside the brackets.
        if (bracket > 0) { index = int.Parse(typeName.Substring(bracket + 1).TrimEnd(']')); typeName = typeName.Substring(0, bracket); }
        // Show and SetActive also reach a hidden panel, as the menu's buttons that open it do.
        bool opens = methodName == "Show" || methodName == "SetActive";
        // Matches the exact runtime type name, not base types. The index counts matches in the
        // order of Engine.Objects and then of each object's components.
        var targets = Engine.Objects.Where(o => o.activeInHierarchy || opens)
            .SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(c => c.GetType().Name == typeName).ToList();
        // For Show and SetActive, hidden objects are counted too, so an index can point at an
        // inactive panel.
        if (targets.Count <= index) return "refused: no active " + typeName;
        if (methodName == "SetActive")
        {
            // With no argument the object is switched on. bool.Parse throws on anything but true
            // or false.
            targets[index].gameObject.SetActive(arg == null || bool.Parse(arg));
            Engine.Step(Frame);
            return "ok";
        }
        var component = targets[index];
        // Takes the first public instance method with that name that has no parameters when there
        // is no argument, or one parameter when there is.
        var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null) return "refused: " + typeName + " has no public " + methodName;
        object[] args = null;
        if (arg != null)
        {
            var p = method.GetParameters()[0].ParameterType;
            // Enums are parsed by member name. Other types use the invariant culture, so "0.5"
            // reads the same on every machine. Bad text throws here and is not caught.
            args = new[] { p.IsEnum ? Enum.Parse(p, arg) : Convert.ChangeType(arg, p, System.Globalization.CultureInfo.InvariantCulture) };
        }
        // Only exceptions thrown inside the invoked method are caught; they are reported and
        // returned, and no frame is stepped.
        try { method.Invoke(component, args); }
        catch (TargetInvocationException e) { Engine.Report(e); return "error: " + e.InnerException.Message; }
        Engine.Step(Frame);
        return "ok";
    }

    /// <summary>
    /// One 60 Hz frame, about 0.0167 s, used for every step the player takes.
    /// </summary>
    public const float Frame = 1f / 60f;

    /// <summary>A touch drag on the play area, in world units, through EasyTouch.</summary>
    public static string Drag(float x1, float y1, float x2, float y2)
    {
        var area = UnityEngine.Object.FindObjectOfType<TouchDrag>();
        if (area == null) return "refused: the play area is not shown";
        // One finger (index 0) picks the play area itself. Positions are world units, not screen
        // pixels.
        var g = new Gesture { fingerIndex = 0, pickedObject = area.gameObject, position = new Vector2(x1, y1) };
        // Start, move and end each get a frame of their own, and the whole drag is a single move
        // straight from the first point to the second.
        EasyTouch.RaiseDragStart(g);
        Engine.Step(Frame);
        g.position = new Vector2(x2, y2);
        EasyTouch.RaiseDrag(g);
        Engine.Step(Frame);
        EasyTouch.RaiseDragEnd(g);
        Engine.Step(Frame);
        return "ok";
    }

    public static string Type(string objectName, string text)
    {
        // The object is looked up by name, and its InputField is set directly; the
        // null-conditional turns a missing object into a refusal.
        var field = GameObject.Find(objectName)?.GetComponent<InputField>();
        if (field == null) return "refused: no active InputField " + objectName;
        field.text = text;
        Engine.Step(Frame);
        return "ok";
    }

    public static void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Step(Frame);
    }

    /// <summary>Runs frames until seconds of game time have passed (or of real time, while paused).</summary>
    public static void Wait(float seconds)
    {
        // Stops at whichever limit comes first. Wait(1) at time scale 1 runs about 60 steps, while
        // at time scale 0 only real time can end it. The 1e-4 margin keeps float rounding from
        // adding one more frame, and a quit request also ends the loop.
        float gameEnd = Time.time + seconds, realEnd = Time.unscaledTime + seconds;
        while (Time.time < gameEnd - 1e-4f && Time.unscaledTime < realEnd - 1e-4f && !Application.quitRequested) Engine.Step(Frame);
    }

    /// <summary>
    /// A name containing any of these words counts as a panel in Show. Texts also skips such
    /// children, so a nested panel gets its own line and its text is not repeated inside its
    /// parent's line.
    /// </summary>
    static readonly string[] panelWords = { "NotiIcon", "Panel", "PopUp", "Pause", "Main_", "Tutorial", "Version", "Loading", "Result", "Button_Retry", "Button_Main_Center" };

    /// <summary>The active panels with their texts, then the board.</summary>
    public static List<string> Show()
    {
        // GameSoundManager adds its music source first, so the first AudioSource found here is the
        // music and not the effects.
        var music = UnityEngine.Object.FindObjectOfType<GameSoundManager>()?.GetComponent<AudioSource>();
        var lines = new List<string> { "scene: " + Engine.ActiveScene + (music == null ? "" : ", music " + (music.isPlaying ? music.clip.name : "off")) };
        // Also skips shop items, objects with a component built on a generic base class such as
        // the Singleton managers, and the direct children of "Legacy".
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy && (o.name == "Main" || panelWords.Any(w => o.name.Contains(w))) && !o.name.StartsWith("Item_")
                     && o.GetComponents<MonoBehaviour>().All(c => !c.GetType().BaseType.IsGenericType) && GameObject.Find("Legacy")?.transform != o.transform.parent))
        {
            // Empty texts are dropped, and each entry is named after the object that holds the
            // text, e.g. "Title=Best".
            var texts = Texts(o).Where(t => t.text.Length > 0).Select(t => t.name + "=" + t.text);
            lines.Add("panel " + o.name + (texts.Any() ? ": " + string.Join(", ", texts) : ""));
        }
        var play = GamePlay.Instance;
        // The board section is added only while GamePlay exists and is active and the play UI is
        // switched on.
        if (play == null || !play.gameObject.activeInHierarchy || Singleton<GameStartManager>.Instance.gamePlay_UI.activeSelf == false) return lines;
        var score = Singleton<GameScoreManager>.Instance;
        lines.Add($"score {score.Var_Score.text}  gold {score.Var_Gold.text}  honey {score.Var_Honey.text}  spin/min {score.Var_MinSpin.text}  state {Singleton<GameTimelineManager>.Instance.rxPropertyGamePlayState.Value}  time x{Time.timeScale}"
            + (play.button_SpeedUp.Button.activeInHierarchy ? "  speed-up shown" : ""));
        var boxes = Board();
        // Row numbers come from Board: row = round((TopY - y) / Cell), so a box at y 2.404 is in
        // row 1. An empty board prints no rows.
        int rows = boxes.Count == 0 ? 0 : boxes.Max(b => b.row) + 1;
        for (int r = 0; r < rows; r++)
            lines.Add($"row {r}: " + string.Join(" ", Enumerable.Range(0, 6).Select(c =>
            {
                // A cell with no box yields the default tuple, whose box is null, and prints ".".
                var b = boxes.FirstOrDefault(x => x.row == r && x.column == c).box;
                // Blocks show their count and other boxes their type, each padded to 7 characters
                // so that the six columns line up.
                return (b == null ? "." : b.CurrentType == Box.Type.Block ? b.Count.ToString() : b.CurrentType.ToString()).PadLeft(7);
            })));
        var manager = play.gamePlayManager;
        // Waiting balls are those under BallStartPos, and moving balls are counted under both the
        // moving and the shoot transforms.
        lines.Add($"balls waiting {Balls(manager.BallStartPos)} at x {manager.BallStartPos.position.x:F2}, moving {Balls(manager.BallMovingPos) + Balls(manager.BallShootPos)}");
        return lines;
    }

    /// <summary>Each box on the board with its column and row (row 0 is where a new line appears).</summary>
    public static List<(int column, int row, Box box)> Board() =>
        GamePlay.Instance.blockPositionSetter.BlockMovePos.GetComponentsInChildren()
            .Select(b => ((int)Math.Round((b.transform.position.x - Scenes.Column0X) / Scenes.Cell), (int)Math.Round((Scenes.TopY - b.transform.position.y) / Scenes.Cell), b))
            .ToList();

    /// <summary>
    /// Looks only at direct children whose own active flag is set, not at the whole subtree, and
    /// keeps those that have a Box.
    /// </summary>
    static IEnumerable<Box> GetComponentsInChildren(this Transform t) =>
        Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i)).Where(c => c.gameObject.activeSelf).Select(c => c.GetComponent<Box>()).Where(b => b != null);

    /// <summary>
    /// Counts direct children that are switched on and carry a Ball.
    /// </summary>
    static int Balls(Transform t) => Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).gameObject.activeSelf && t.GetChild(i).GetComponent<Ball>() != null);

    /// <summary>
    /// Walks down from o, yielding texts, input fields and the Google login state. It descends only
    /// into children that are switched on and not named like a panel.
    /// </summary>
    static IEnumerable<(string name, string text)> Texts(GameObject o)
    {
        foreach (var t in o.GetComponents<Text>()) yield return (o.name, t.text);
        foreach (var t in o.GetComponents<TextMeshProUGUI>()) yield return (o.name, t.text);
        foreach (var t in o.GetComponents<InputField>()) yield return (o.name, t.text);
        foreach (var b in o.GetComponents<Button_GoogleLogin>()) yield return (o.name, b.LoginOn.activeSelf ? "LoginOn" : "LoginOff");
        for (int i = 0; i < o.transform.childCount; i++)
        {
            var c = o.transform.GetChild(i).gameObject;
            if (c.activeSelf && !panelWords.Any(w => c.name.Contains(w)))
                foreach (var x in Texts(c)) yield return x;
        }
    }
}
