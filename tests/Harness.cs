/*
 * Runs the system under test for the xUnit tests. Server starts a node script on a free loopback
 * port, with short rounds and fixed winners passed in as environment variables, and returns only
 * once it answers HTTP. Session starts Player.exe under mono, aimed at a server and at its own
 * prefs file, and collects stdout and stderr lines into one list under a lock. Expect scans that
 * list from a cursor and moves the cursor past each match, so later Expect, Count and Absent calls
 * only see newer lines. Printer polls a folder for PDFs and extracts their text with pdftotext.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(MaxParallelThreads = 6)]

/// <summary>The server stand-in on a free port, with short rounds and fixed winners.</summary>
sealed class Server
{
    /// <summary>
    /// Found by walking up from the test binaries' folder to the first directory holding
    /// stubs/server/server.js.
    /// </summary>
    public static readonly string Root = FindRoot();
    /// <summary>
    /// Lazy starts the shared server once, when it is first needed. Its default thread-safe mode
    /// keeps parallel tests from starting two servers.
    /// </summary>
    static readonly Lazy<Server> shared = new Lazy<Server>(() => new Server());
    public static Server Shared => shared.Value;
    /// <summary>
    /// Round and spin lengths in seconds. Tests use them to size timeouts, e.g. RoundSorat + Spin +
    /// 10 = 36 seconds to reach a next round.
    /// </summary>
    public const int Round3D = 30, RoundSorat = 20, Spin = 6;

    readonly Process process;
    public readonly string Url;

    public Server(params (string, string)[] settings)
    {
        // Binding port 0 lets the OS pick a free port. The listener is closed again so that node
        // can bind the same port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        var info = new ProcessStartInfo("node", "server.js") { WorkingDirectory = Path.Combine(Root, "stubs", "server"), UseShellExecute = false, RedirectStandardOutput = true };
        info.EnvironmentVariables["PORT"] = port.ToString();
        info.EnvironmentVariables["ROUND_SECONDS_3D"] = Round3D.ToString();
        info.EnvironmentVariables["ROUND_SECONDS_SORAT"] = RoundSorat.ToString();
        info.EnvironmentVariables["SORAT_INIT_SECONDS"] = "2";
        info.EnvironmentVariables["SPIN_SECONDS"] = Spin.ToString();
        info.EnvironmentVariables["FIXED_WINNER_3D"] = "3|0";
        info.EnvironmentVariables["FIXED_WINNER_SORAT"] = "Kite|0";
        info.EnvironmentVariables["SEED_FILE"] = Path.Combine(Root, "tests", "seed.json");
        // Caller settings are applied last, so they override the defaults above.
        foreach (var (key, value) in settings) info.EnvironmentVariables[key] = value;
        process = Process.Start(info);
        // The test host runs the tests in their own AppDomain: its unload, not ProcessExit, ends the run.
        EventHandler kill = (s, e) => { try { process.Kill(); } catch (Exception) { } };
        // The kill handler is attached to both events, so the node process is killed however the
        // test run ends.
        AppDomain.CurrentDomain.ProcessExit += kill;
        AppDomain.CurrentDomain.DomainUnload += kill;
        // Up to 100 tries, 100 ms apart. Get throws a WebException while nothing answers yet.
        for (int i = 0; i < 100; i++)
        {
            try { Get("chooseServer?det=android"); return; }
            catch (WebException) { Thread.Sleep(100); }
        }
        throw new Exception("the server stand-in did not start");
    }

    public string Get(string path)
    {
        // DownloadString throws a WebException on refused connections and on error status codes.
        using (var client = new WebClient()) return client.DownloadString(Url + path);
    }

    /// <summary>
    /// Used for per-test servers. The shared server is only ended by the exit and unload handlers.
    /// </summary>
    public void Stop() => process.Kill();

    static string FindRoot()
    {
        for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            if (File.Exists(Path.Combine(dir.FullName, "stubs", "server", "server.js"))) return dir.FullName;
        throw new Exception("repository root not found");
    }
}

/// <summary>Player.exe run under Mono, driven by typed commands as a user drives it.</summary>
sealed class Session : IDisposable
{
    /// <summary>
    /// Shared by all sessions, so with the process id it makes each prefs file name unique, e.g.
    /// player-test-4120-3.json.
    /// </summary>
    static int count;
    readonly Process process;
    readonly List<string> lines = new List<string>();
    int cursor;
    public readonly string PrefsFile;

    public Session(Server server = null, string appVersion = "1.0", params (string, string)[] settings)
    {
        server = server ?? Server.Shared;
        // A prefs file per session keeps parallel players from reading each other's saved login.
        PrefsFile = Path.Combine(Path.GetTempPath(), "player-test-" + Process.GetCurrentProcess().Id + "-" + Interlocked.Increment(ref count) + ".json");
        var info = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe"))
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = System.Text.Encoding.UTF8
        };
        info.EnvironmentVariables["CASINO_BASE_URL"] = server.Url;
        info.EnvironmentVariables["APP_VERSION"] = appVersion;
        info.EnvironmentVariables["PLAYERPREFS_FILE"] = PrefsFile;
        // MONO_IOMAP=all makes Mono match file paths without regard to case.
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        foreach (var (key, value) in settings) info.EnvironmentVariables[key] = value;
        process = Process.Start(info);
        // Both streams feed one list in arrival order, and PulseAll wakes any Expect waiting on
        // it.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) { lines.Add(e.Data); Monitor.PulseAll(lines); } };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (lines) { lines.Add(e.Data); Monitor.PulseAll(lines); } };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    /// <summary>A session logged in as user and showing Home.</summary>
    public static Session LoggedIn(string user, string password = "1234", params (string, string)[] settings)
    {
        // A null server makes the constructor use Server.Shared.
        var s = new Session(null, "1.0", settings);
        s.Login(user, password);
        s.Expect("Current DATE");
        return s;
    }

    public void Login(string user, string password = "1234")
    {
        // Waiting for the first heartbeat response means the player is connected before the login
        // fields are typed.
        Expect("hb <== RESPONSE");
        Run("type LoginHendler.Input_UserName " + user, "type LoginHendler.Input_Password " + password, "call LoginHendler.BTN_Login");
    }

    public void Run(params string[] commands)
    {
        // Each command is one stdin line. Flushing sends them at once, not when the buffer fills.
        foreach (string c in commands) process.StandardInput.WriteLine(c);
        process.StandardInput.Flush();
    }

    /// <summary>Waits for an output line, after the last one found, that holds text.</summary>
    public string Expect(string text, int seconds = 20) => Expect(l => l.Contains(text), text, seconds);

    /// <summary>
    /// Runs under the lock. Monitor.Wait releases the lock for up to 200 ms, or until a new line is
    /// pulsed. Lines that do not match are passed over for good, so an earlier line can never be
    /// found afterwards. A timeout or an exited player throws with the last 40 lines.
    /// </summary>
    public string Expect(Func<string, bool> match, string what, int seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        lock (lines)
            while (true)
            {
                for (; cursor < lines.Count; cursor++)
                    if (match(lines[cursor])) return lines[cursor++];
                if (DateTime.Now > end || process.HasExited)
                    throw new Exception("expected \"" + what + "\"; the player's last lines:\n" + string.Join("\n", lines.Skip(Math.Max(0, lines.Count - 40))));
                Monitor.Wait(lines, 200);
            }
    }

    /// <summary>The payload line the receiver logs after a server message's name.</summary>
    public string ExpectData(string eventName, int seconds = 20)
    {
        Expect("event name-----" + eventName, seconds);
        // Matches any line, so it returns the line that directly follows the event name.
        return Expect(l => true, "data of " + eventName, 5);
    }

    /// <summary>How many output lines after the last one found hold text.</summary>
    public int Count(string text)
    {
        // Unlike Expect, neither Count nor Absent moves the cursor.
        lock (lines) return lines.Skip(cursor).Count(l => l.Contains(text));
    }

    /// <summary>True when no output line after the last one found holds text.</summary>
    public bool Absent(string text)
    {
        lock (lines) return !lines.Skip(cursor).Any(l => l.Contains(text));
    }

    /// <summary>What `show path` prints, without its first and last lines.</summary>
    public string Show(string path)
    {
        // The returned text starts with the "[path]" header line and stops before "[end]". Lines
        // are trimmed so that Value's anchored patterns match indented paths.
        Run("show " + path);
        string head = Expect("[" + path + "]");
        var block = new List<string> { head };
        while (true)
        {
            string line = Expect(l => true, "[end]", 20);
            if (line == "[end]") return string.Join("\n", block);
            block.Add(line.Trim());
        }
    }

    /// <summary>The value shown for the object at the end of an output path, e.g. "History/Txt_TotalPlay".</summary>
    public static string Value(string shown, string path) =>
        shown.Split('\n').Select(l => Regex.Match(l, "^" + Regex.Escape(path) + @"(?: \[\w+\])?(?:: ?(.*)| (\(locked\))|$)"))
            .Where(m => m.Success).Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).FirstOrDefault();

    public void Dispose()
    {
        try
        {
            // A "quit" gets 3 seconds to end the player cleanly before it is killed. Errors are
            // ignored because the process may already be gone.
            if (!process.HasExited) { Run("quit"); process.WaitForExit(3000); }
            if (!process.HasExited) process.Kill();
        }
        catch (Exception) { }
        // File.Delete does not throw when the player never wrote the file.
        File.Delete(PrefsFile);
    }
}

/// <summary>
/// Finds tickets and reports that the player prints as PDF files under $HOME/PDF.
/// </summary>
static class Printer
{
    /// <summary>
    /// /root is used when HOME is unset.
    /// </summary>
    static readonly string Folder = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");

    /// <summary>The text of a PDF printed after since that holds text.</summary>
    public static string WaitFor(string text, DateTime since, int seconds = 30)
    {
        // Polls every half second until the deadline. Files written up to one second before since
        // still count, which allows for coarse file timestamps.
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            if (Directory.Exists(Folder))
                foreach (string pdf in Directory.GetFiles(Folder, "*.pdf").Where(f => File.GetLastWriteTime(f) >= since.AddSeconds(-1)))
                {
                    string content = PdfText(pdf);
                    if (content.Contains(text)) return content;
                }
            Thread.Sleep(500);
        }
        throw new Exception("no PDF in " + Folder + " holds \"" + text + "\"");
    }

    static string PdfText(string pdf)
    {
        // -layout keeps the columns, so a label and its amount stay on one line for patterns such
        // as "7 KITE\s+20". The "-" argument sends the text to stdout.
        var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return text;
    }
}
