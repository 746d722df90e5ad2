// The start: stands in for the Unity player. It composes the scenes in code (Scenes/), creates
// the persistent objects, loads "Login", runs frames at about 60 a second and reads the typed
// commands between frames (see README.md).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// One frame's share of a second, about 0.0167 s; Frame sleeps until this much time has passed
    /// since the last frame, and the very first frame reports it as its delta.
    /// </summary>
    const float FrameTime = 1f / 60f;
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Clock time in seconds at the end of the previous frame; 0 means no frame has run yet.
    /// </summary>
    double lastFrame;
    /// <summary>
    /// Set only by Stop; both the Main loop and Wait end when it turns true.
    /// </summary>
    public bool Quit { get; private set; }

    public static void Main(string[] args)
    {
        // UTF8Encoding(false) writes UTF-8 without a byte order mark, so the first printed line
        // starts with its text.
        Console.OutputEncoding = new UTF8Encoding(false);
        var player = new Player();
        player.Boot();
        // Shared between the reader thread, which adds lines, and the main loop, which takes them;
        // TryTake does not block, so frames keep running while no command is waiting.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            // When standard input ends, a "quit" line is queued so the loop stops through Stop
            // like a typed quit; IsBackground keeps this thread from holding the process open.
            lines.Add("quit");
        }) { IsBackground = true }.Start();
        while (!player.Quit)
        {
            // At most one command per pass, and a pass that runs a command runs no frame of its
            // own; commands that need time to pass (wait, key, click, load) run their frames
            // themselves.
            if (lines.TryTake(out string command)) player.Run(command);
            else player.Frame();
        }
    }

    /// <summary>Reads the settings, registers the scenes, creates the persistent objects and loads Login.</summary>
    public void Boot()
    {
        string home = Environment.GetEnvironmentVariable("HOME") ?? ".";
        // An unset or empty base URL is replaced by the local default before any script reads it.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CASINO_BASE_URL")))
            Environment.SetEnvironmentVariable("CASINO_BASE_URL", "http://127.0.0.1:3140/");
        Application.version = Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0";
        Application.dataPath = Environment.GetEnvironmentVariable("CASINO_ASSETS") ?? FindAssets();
        // The prefs directory is created from the full path, so a bare relative file name still
        // has a directory to create.
        string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(home, ".casino-player", "playerprefs.json");
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
        PlayerPrefs.FilePath = prefs;

        // Scenes are registered before anything loads, since LoadScene("Login") below needs the
        // "Login" entry.
        EngineHost.RegisterScene("Login", Scenes.Login);
        EngineHost.RegisterScene("Home", Scenes.Home);
        EngineHost.RegisterScene("YantraGame", Scenes.YantraGame);
        EngineHost.RegisterScene("Sorat", Scenes.Sorat);
        EngineHost.Build(Scenes.Persistent);
        // One frame steps the persistent objects before Login loads, and the frame after the load
        // steps Login once before Main starts taking commands.
        Frame();
        SceneManager.LoadScene("Login");
        Frame();
    }

    static string FindAssets()
    {
        // Walks up from the program's directory to the first one holding src/Resources and returns
        // its src; from /a/b/bin with /a/src/Resources present the result is /a/src, and "." when
        // none is found.
        for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources"))) return Path.Combine(dir.FullName, "src");
        return ".";
    }

    /// <summary>One frame, paced to about 60 a second.</summary>
    public void Frame()
    {
        double now = clock.Elapsed.TotalSeconds;
        // Time left until the next frame is due: with lastFrame 1.000 and now 1.005, wait is about
        // 0.0117 s; when a command ran longer, wait is negative and no sleep happens.
        double wait = lastFrame + FrameTime - now;
        if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        now = clock.Elapsed.TotalSeconds;
        // The delta is measured after the sleep, so it covers the real gap, command time included;
        // the first frame uses FrameTime because the gap from clock start would be meaningless.
        EngineHost.Step(lastFrame == 0 ? FrameTime : (float)(now - lastFrame));
        lastFrame = now;
        // The !Quit check keeps Stop from running twice once the engine has asked to quit.
        if (EngineHost.QuitRequested && !Quit) Stop();
    }

    public void Wait(double seconds)
    {
        // Runs paced frames until the time has passed on the clock, so "wait 1" steps about 60
        // frames; it ends early when the player quits.
        double end = clock.Elapsed.TotalSeconds + seconds;
        while (!Quit && clock.Elapsed.TotalSeconds < end) Frame();
    }

    void Stop()
    {
        EngineHost.Quit();
        Quit = true;
        Console.WriteLine("player: quit");
    }

    /// <summary>Runs one typed command.</summary>
    public void Run(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return;
        // At most three parts, so the rest keeps its spaces: "type Login.Input hello world" gives
        // verb "type", target "Login.Input" and rest "hello world".
        string[] parts = line.Split(new[] { ' ' }, 3);
        string verb = parts[0], target = parts.Length > 1 ? parts[1] : "", rest = parts.Length > 2 ? parts[2] : "";
        try
        {
            switch (verb)
            {
                // Invariant culture, so "0.5" parses with a dot whatever the machine's locale.
                case "wait": Wait(double.Parse(target, System.Globalization.CultureInfo.InvariantCulture)); break;
                // Without a third part the argument is null rather than "", which makes Call
                // prefer a method with no parameter.
                case "call": Call(target, parts.Length > 2 ? rest : null); break;
                case "press": Press(target); break;
                case "type": Type(target, parts.Length > 2 ? rest : ""); break;
                case "key":
                    // The key name is parsed ignoring case and the rest is unescaped, so a typed
                    // \n reaches Input.Press as a newline; two frames follow so scripts step with
                    // the press before the next command.
                    Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), target, true), Regex.Unescape(rest));
                    Frame();
                    Frame();
                    break;
                case "click":
                    // GameObject.Find finds only active objects by name; the pointer target is
                    // cleared after the two frames so later frames see no pointer over it. "right"
                    // clicks Mouse1, anything else Mouse0.
                    Input.pointerTarget = GameObject.Find(target) ?? throw new ArgumentException("no active object named " + target);
                    Input.Press(rest == "right" ? KeyCode.Mouse1 : KeyCode.Mouse0);
                    Frame();
                    Frame();
                    Input.pointerTarget = null;
                    break;
                case "show": Show(target); break;
                case "load": SceneManager.LoadScene(target); Frame(); break;
                case "quit": Stop(); break;
                default: Console.WriteLine("player: unknown command " + verb); break;
            }
        }
        catch (Exception e)
        {
            // Methods run through reflection by Call wrap their exceptions, so the inner one is
            // printed instead; every error is printed and the loop goes on.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("player: " + e.GetType().Name + ": " + e.Message);
        }
    }

    // ------------------------------------------------------------------ paths
    /// <summary>
    /// Resolves "Type[i].field[j].field": the i-th active object carrying that component, then fields
    /// (any visibility) with list indexes.
    /// </summary>
    public static object Resolve(string path)
    {
        // The first segment names a component, each later one a field or property:
        // "Sorat_Manager.AllBox_LIST[3].Txt_MyBet" takes the first active Sorat_Manager, its list,
        // item 3, then that item's field.
        string[] segments = path.Split('.');
        object current = FindComponent(segments[0]);
        foreach (string seg in segments.Skip(1)) current = Member(current, seg);
        return current;
    }

    /// <summary>
    /// A word followed by any number of [n] indexes: "Rows[2][0]" gives name "Rows" and index text
    /// "[2][0]".
    /// </summary>
    static readonly Regex Indexed = new Regex(@"^(\w+)((?:\[\d+\])*)$");

    static object FindComponent(string segment)
    {
        Match m = Indexed.Match(segment);
        if (!m.Success) throw new ArgumentException("bad path segment " + segment);
        // The name is looked up in the game's assembly first by full name, then in the engine's
        // assembly by short name.
        System.Type type = typeof(GS).Assembly.GetType(m.Groups[1].Value) ?? typeof(GameObject).Assembly.GetTypes().FirstOrDefault(t => t.Name == m.Groups[1].Value)
            ?? throw new ArgumentException("no component type " + m.Groups[1].Value);
        List<GameObject> objects = EngineHost.AllObjects();
        List<Component> found = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToList();
        // Inactive objects are searched only when no active one carries the type, so once any
        // match is active, inactive ones cannot be reached by index.
        if (found.Count == 0) found = objects.SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToList();
        // The first index picks the component, 0 when there are no brackets; further indexes treat
        // that component as a list.
        int index = Indexes(m.Groups[2].Value).FirstOrDefault();
        if (index >= found.Count) throw new ArgumentException("no " + segment + " in the scene");
        object current = found[index];
        foreach (int i in Indexes(m.Groups[2].Value).Skip(1)) current = ((IList)current)[i];
        return current;
    }

    static IEnumerable<int> Indexes(string text) => Regex.Matches(text, @"\[(\d+)\]").Cast<Match>().Select(x => int.Parse(x.Groups[1].Value));

    static object Member(object target, string segment)
    {
        Match m = Indexed.Match(segment);
        if (!m.Success || target == null) throw new ArgumentException("bad path segment " + segment);
        string name = m.Groups[1].Value;
        object value = null;
        bool found = false;
        // Walks from the most derived type up, taking the first field, or else property, with the
        // name at any visibility; indexes are then applied to its value as lists.
        for (System.Type t = target.GetType(); t != null && !found; t = t.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo f = t.GetField(name, flags);
            PropertyInfo p = f == null ? t.GetProperty(name, flags) : null;
            if (f != null) { value = f.GetValue(target); found = true; }
            else if (p != null) { value = p.GetValue(target); found = true; }
        }
        if (!found) throw new ArgumentException(target.GetType().Name + " has no member " + name);
        foreach (int i in Indexes(m.Groups[2].Value)) value = ((IList)value)[i];
        return value;
    }

    // ------------------------------------------------------------------ commands
    void Call(string path, string arg)
    {
        // The last dot splits the target from the method: "Sorat_Manager.AC" resolves
        // "Sorat_Manager" and looks for "AC".
        int dot = path.LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("call needs Type.Method");
        object target = Resolve(path.Substring(0, dot));
        string name = path.Substring(dot + 1);
        MethodInfo method = null;
        // Searches each type level from the most derived up, taking methods of that name with at
        // most one parameter; with no argument the parameterless one sorts first, with an argument
        // the one-parameter one does, so "call X.Foo true" picks Foo(bool) over Foo().
        for (System.Type t = target.GetType(); t != null && method == null; t = t.BaseType)
            method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                .OrderBy(x => arg == null ? x.GetParameters().Length : -x.GetParameters().Length).FirstOrDefault();
        if (method == null) throw new ArgumentException(target.GetType().Name + " has no method " + name);
        ParameterInfo[] ps = method.GetParameters();
        // The argument is converted to the parameter type with invariant culture; a missing
        // argument becomes "", which fails to convert to a number and is printed by Run.
        object[] args = ps.Length == 0 ? new object[0] : new[] { Convert.ChangeType(arg ?? "", ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
        method.Invoke(target, args);
    }

    void Press(string path)
    {
        object target = Resolve(path);
        // On an object, a Button is preferred over a Toggle; a toggle flips only while
        // interactable, active and enabled.
        if (target is GameObject go) target = (object)go.GetComponent<Button>() ?? go.GetComponent<Toggle>();
        if (target is Button button) button.Click();
        else if (target is Toggle toggle) { if (toggle.interactable && toggle.isActiveAndEnabled) toggle.isOn = !toggle.isOn; }
        else throw new ArgumentException(path + " is not a button or a toggle");
    }

    /// <summary>Types as a user does: the field takes the focus, the first character replaces what was there.</summary>
    void Type(string path, string text)
    {
        object target = Resolve(path);
        // On an object, a TextInput is preferred over a Dropdown; a dropdown takes the first
        // option whose text matches exactly.
        if (target is GameObject go) target = (object)go.GetComponent<TextInput>() ?? go.GetComponent<Dropdown>();
        if (target is Dropdown dropdown)
        {
            int index = dropdown.options.FindIndex(o => o.text == text);
            if (index < 0) throw new ArgumentException("no option " + text);
            dropdown.value = index;
            return;
        }
        if (!(target is TextInput field)) throw new ArgumentException(path + " is not an input field");
        field.Select();
        if (text == "") field.text = "";
        // Each character is a separate assignment, so "ab" sets "a" then "ab" and any change
        // listener runs per character; empty text just clears the field.
        for (int i = 0; i < text.Length; i++) field.text = i == 0 ? text.Substring(0, 1) : field.text + text[i];
    }

    /// <summary>Prints the texts, inputs, toggles and buttons under a component's object that the screen shows.</summary>
    public void Show(string path)
    {
        object target = Resolve(path);
        // A component path shows its object; the header says "(hidden)" when the object or any
        // parent is inactive or closed by zero scale.
        GameObject root = target as GameObject ?? (target as Component)?.gameObject ?? throw new ArgumentException(path + " is not an object");
        Console.WriteLine("[" + path + "]" + (Visible(root.transform) ? "" : " (hidden)"));
        Print(root.transform, "");
        Console.WriteLine("[end]");
    }

    static bool Visible(UnityEngine.Transform t)
    {
        // A zero x scale counts as hidden because Compose.Closed hides panels that way.
        for (; t != null; t = t.parent)
            if (!t.gameObject.activeSelf || t.localScale.x == 0) return false;
        return true;
    }

    static void Print(UnityEngine.Transform t, string prefix)
    {
        foreach (UnityEngine.Transform child in t)
        {
            // A hidden child is skipped with its whole subtree; the rest print depth first with
            // "/" joined names, one line per recognised component.
            if (!child.gameObject.activeSelf || child.localScale.x == 0) continue;
            string path = prefix + child.name;
            GameObject g = child.gameObject;
            if (g.GetComponent<Text>() is Text text) Console.WriteLine("  " + path + ": " + text.text);
            if (g.GetComponent<TMP_Text>() is TMP_Text tmpText) Console.WriteLine("  " + path + ": " + tmpText.text);
            if (g.GetComponent<TextInput>() is TextInput input) Console.WriteLine("  " + path + " [input]: " + input.text);
            if (g.GetComponent<Toggle>() is Toggle toggle) Console.WriteLine("  " + path + " [toggle]: " + (toggle.isOn ? "on" : "off"));
            // An out-of-range dropdown value prints as empty text.
            if (g.GetComponent<Dropdown>() is Dropdown dd) Console.WriteLine("  " + path + " [dropdown]: " + (dd.value < dd.options.Count ? dd.options[dd.value].text : ""));
            if (g.GetComponent<Button>() is Button button) Console.WriteLine("  " + path + " [button]" + (button.interactable ? "" : " (locked)"));
            if (g.GetComponent<Image>() is Image image && image.sprite != null) Console.WriteLine("  " + path + " [image]: " + image.sprite.name);
            Print(child, path + "/");
        }
    }
}
