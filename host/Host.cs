// The start: makes the scene, runs the player loop from typed commands (the pads, keys, mouse,
// IMGUI clicks and the on-screen keyboard) and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XInputDotNetPure;

public static class Host
{
    public const string Commands = "press P BUTTON..., hold P BUTTON..., release P BUTTON..., stick P X Y, key NAME, click X Y, gui TEXT [#K], type TEXT, wait SECONDS, show, quit";
    public const string Buttons = "x circle square triangle options l1 r1 l2 r2 r3 up down left right";

    public static TextWriter output = Console.Out;
    static readonly GamePadState[] pads = new GamePadState[4];
    static readonly Dictionary<Text, string> shownTexts = new Dictionary<Text, string>();
    static GameController.State? shownState;
    static GameObject shownSelection;
    static string shownIcons = "";
    static TouchScreenKeyboard shownKeyboard;

    static void Print(string line) { output.WriteLine(line); }

    /// <summary>Builds the scene from the settings and runs its first frame.</summary>
    public static void Start()
    {
        string seed = Environment.GetEnvironmentVariable("GAME_SEED");
        int value;
        if (int.TryParse(seed, out value)) UnityEngine.Random.InitState(value);
        PlayerLoop.Reset();
        OuyaSDK.reset();
        for (int i = 0; i < 4; i++) pads[i] = new GamePadState { IsConnected = true };
        shownTexts.Clear(); shownState = null; shownSelection = null; shownIcons = "";
        TouchScreenKeyboard.current = shownKeyboard = null;
        Debug.output = line => Print("Log: " + line);
        AudioSource.played = (source, clip, volume) => Print("Sound: " + clip.name);
        Scene.Build();
        Frame();
    }

    public static bool Quit { get { return PlayerLoop.quitRequested; } }

    public static void Frame()
    {
        for (int i = 0; i < 4; i++) GamePad.SetState((PlayerIndex)i, pads[i]);
        PlayerLoop.Frame();
        Report();
    }

    public static void Wait(float seconds)
    {
        int frames = Mathf.Max(1, (int)Math.Round(seconds / Time.frameTime));
        for (int i = 0; i < frames && !Quit; i++) Frame();
    }

    /// <summary>Runs one typed command; a bad one is answered with a one-line error.</summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            switch (words[0].ToLowerInvariant())
            {
                case "press": SetButtons(words, true); if (Pad(words) == 0 && words.Skip(2).Contains("x")) Input.PressButton("Submit"); Frame(); SetButtons(words, false); Frame(); break;
                case "hold": SetButtons(words, true); Frame(); break;
                case "release": SetButtons(words, false); Frame(); break;
                case "stick":
                    if (words.Length != 4) throw new FormatException("stick P X Y");
                    pads[Pad(words)].ThumbSticks.Left = new GamePadThumbSticks.StickValue { X = Number(words[2]), Y = Number(words[3]) };
                    Frame();
                    break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(rest, true, out key)) throw new FormatException("unknown key '" + rest + "'");
                    Input.PressKey(key); Frame();
                    break;
                case "click":
                    if (words.Length != 3) throw new FormatException("click X Y");
                    Input.Click(new Vector2(Number(words[1]), Number(words[2]))); Frame();
                    break;
                case "gui":
                    int hash = rest.LastIndexOf('#'), nth;
                    if (hash < 0 || !int.TryParse(rest.Substring(hash + 1), out nth)) nth = 1;
                    else rest = rest.Substring(0, hash).Trim();
                    if (nth < 1 || GUI.controls.Count(c => c == rest) < nth) throw new FormatException("no control '" + rest + "' #" + nth + " on screen");
                    GUI.Click(rest, nth); Frame();
                    break;
                case "type":
                    TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
                    if (keyboard == null || keyboard.done) throw new InvalidOperationException("no keyboard is open");
                    keyboard.text = rest; Frame();
                    keyboard.done = true; Frame();
                    break;
                case "wait": if (words.Length != 2) throw new FormatException("wait SECONDS"); Wait(Number(words[1])); break;
                case "show": Show(); break;
                case "quit": Application.Quit(); break;
                default: throw new FormatException("unknown command '" + words[0] + "'; commands: " + Commands);
            }
        }
        catch (Exception e) when (e is FormatException || e is InvalidOperationException)
        {
            Print("Error: " + e.Message);
        }
    }

    static float Number(string s)
    {
        float f;
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) throw new FormatException("not a number: '" + s + "'");
        return f;
    }

    static int Pad(string[] words)
    {
        int p;
        if (words.Length < 2 || !int.TryParse(words[1], out p) || p < 1 || p > 4) throw new FormatException("pad must be 1 to 4");
        return p - 1;
    }

    static void SetButtons(string[] words, bool down)
    {
        int p = Pad(words);
        if (words.Length < 3) throw new FormatException("name a button: " + Buttons);
        ButtonState s = down ? ButtonState.Pressed : ButtonState.Released;
        GamePadState pad = pads[p];
        foreach (string b in words.Skip(2))
        {
            switch (b.ToLowerInvariant())
            {
                case "x": pad.Buttons.A = s; break;
                case "circle": pad.Buttons.B = s; break;
                case "square": pad.Buttons.X = s; break;
                case "triangle": pad.Buttons.Y = s; break;
                case "options": pad.Buttons.Start = s; break;
                case "l1": pad.Buttons.LeftShoulder = s; break;
                case "r1": pad.Buttons.RightShoulder = s; break;
                case "r3": pad.Buttons.RightStick = s; break;
                case "l2": pad.Triggers.Left = down ? 1 : 0; break;
                case "r2": pad.Triggers.Right = down ? 1 : 0; break;
                case "up": pad.DPad.Up = s; break;
                case "down": pad.DPad.Down = s; break;
                case "left": pad.DPad.Left = s; break;
                case "right": pad.DPad.Right = s; break;
                default: throw new FormatException("unknown button '" + b + "'; buttons: " + Buttons);
            }
        }
        pads[p] = pad;
    }

    /// <summary>An enabled text, active, under enabled canvases and shown images.</summary>
    public static bool Visible(Text t)
    {
        if (!t || !t.enabled || !t.gameObject.activeInHierarchy) return false;
        bool canvas = false;
        for (Transform x = t.transform; x != null; x = x.parent)
        {
            Canvas c = x.GetComponent<Canvas>();
            if (c != null) { if (!c.enabled) return false; canvas = true; }
            Image image = x.GetComponent<Image>();
            if (x != t.transform && image != null && !image.enabled) return false;
        }
        return canvas;
    }

    /// <summary>Prints the state, the texts and the selection that changed this frame.</summary>
    static void Report()
    {
        GameController game = GameController.instance;
        if (game != null && shownState != game.state) { shownState = game.state; Print("State: " + game.state); }
        var visible = new HashSet<Text>();
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (!Visible(t) || string.IsNullOrEmpty(t.text)) continue;
            visible.Add(t);
            string before;
            if (shownTexts.TryGetValue(t, out before) && before == t.text) continue;
            shownTexts[t] = t.text;
            Print("[" + t.transform.parent.gameObject.name + "/" + t.gameObject.name + "] " + t.text);
        }
        foreach (Text gone in shownTexts.Keys.Where(t => !visible.Contains(t)).ToList()) shownTexts.Remove(gone);
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        if (selected != shownSelection)
        {
            shownSelection = selected;
            if (selected != null) Print("Selected: " + Describe(selected));
        }
        if (TouchScreenKeyboard.current != shownKeyboard)
        {
            shownKeyboard = TouchScreenKeyboard.current;
            Print("Keyboard: type a name (type TEXT)");
        }
        CurrentModifiersUI icons = CurrentModifiersUI.instance;
        string shown = icons != null && icons.canvas.enabled
            ? string.Join(", ", icons.GetComponentsInChildren<Image>().Where(i => i.transform.parent == icons.transform).Select(i => i.sprite != null ? i.sprite.name : "?"))
            : "";
        if (shown != shownIcons) { shownIcons = shown; if (shown != "") Print("Modifiers: " + shown); }
    }

    /// <summary>The label of the selected menu entry.</summary>
    public static string SelectedLabel()
    {
        GameObject g = EventSystem.current.currentSelectedGameObject;
        return g != null ? Describe(g) : null;
    }

    static string Describe(GameObject g)
    {
        Text label = g.GetComponentsInChildren<Text>(true).FirstOrDefault();
        return label != null && label.text != "" ? label.text : g.name;
    }

    public static void Show()
    {
        GameController game = GameController.instance;
        Print("State: " + game.state + ", round " + game.round + ", players " + string.Join(" ", Enumerable.Range(0, 4).Where(i => game.playersEnabled[i]).Select(i => "P" + (i + 1))) +
              ", mode " + GameModes.instance.currentMode.description + (OuyaIAP.instance.IsFullVersion() ? ", full version" : ", demo"));
        foreach (BallControl ball in game.balls)
        {
            Vector3 p = ball.transform.position;
            Print(string.Format(CultureInfo.InvariantCulture, "Ball{0}: {1} at ({2:F2}, {3:F2}) {4}, shots {5}, sunk {6}, score {7}",
                ball.playerNumber + 1, ball.gameObject.activeSelf ? "in play" : "hidden", p.x, p.y, ball.state, ball.numShots,
                ball.stats.sunk ? "yes (" + ball.stats.sunkShots + " shots)" : "no", ball.score));
        }
        foreach (Hole hole in HoleController.instance.holes.Where(h => h))
            Print(string.Format(CultureInfo.InvariantCulture, "Hole at ({0:F2}, {1:F2})", hole.bounds.center.x, hole.bounds.center.y));
    }

    public static void Main(string[] args)
    {
        Start();
        string line;
        while (!Quit && (line = Console.In.ReadLine()) != null)
        {
            Print("> " + line);
            Run(line);
        }
    }
}
