// The console program doing Unity's part: creates the start scene (Game, with txtFPS), runs frames, reads typed lines, prints the screen as text.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Every frame advances game time by exactly this step. FrameMs only sets how long the host
        /// sleeps, so game time is the same at any pacing.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        /// <summary>Real milliseconds per frame ($HOST_FRAME_MS, default 1/30 s), so that network replies arrive between frames.</summary>
        public static double FrameMs = double.TryParse(Environment.GetEnvironmentVariable("HOST_FRAME_MS"), out var ms) ? ms : 1000.0 / 30;
        /// <summary>Longest wait, in seconds, for the screen to settle after a line.</summary>
        public static double MaxSettle = 10;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double nextFrame;
        static Type viewType;

        static int Main()
        {
            // Any failure while setting the encoding is ignored and the default encoding stays.
            // With no byte-order mark, captured output does not begin with one.
            try { Console.OutputEncoding = Console.InputEncoding = new UTF8Encoding(false); } catch { }
            // If boot fails, the error goes to stderr and the program exits with 1 before any
            // screen is printed.
            try { Boot(); }
            catch (Exception e) { Console.Error.WriteLine("ERROR: " + e); return 1; }
            Console.WriteLine(Screen());
            string line;
            // End of input ends the session the same way quit does.
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without echo and without
                // running frames, so scripts can hold notes.
                if (line == "" || line.StartsWith("#")) continue;
                if (line == "quit") break;
                Console.WriteLine("> " + line);
                Console.Write(Execute(line));
                Console.WriteLine(Screen());
            }
            Engine.Quit();
            Console.Out.Flush();
            Environment.Exit(0);
            return 0;
        }

        /// <summary>The start scene: root "Game" with the child label "txtFPS", then the Game script; runs the first frames.</summary>
        public static GameObject Boot()
        {
            // A missing game assembly is only a warning. FindType then searches whatever is
            // already loaded.
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception e) { Console.Error.WriteLine("WARNING: " + e.Message); }
            // This may be null. Then no object counts as a window, and Screen lists only loose
            // widgets.
            viewType = FindType("teltabex.mvc.WView");
            var gameType = FindType("Game");
            if (gameType == null) throw new Exception("class Game not found in the loaded assemblies");
            var game = new GameObject("Game");
            var fps = new GameObject("txtFPS");
            fps.AddComponent<UILabel>();
            // txtFPS sits under Game before the Game script is added, so the script can find it
            // from its first call on.
            fps.transform.parent = game.transform;
            game.AddComponent(gameType);
            Settle();
            return game;
        }

        static Type FindType(string name)
        {
            // Assembly-CSharp is searched first, so its type wins over one of the same name
            // elsewhere. The other assemblies keep their load order.
            return AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1)
                .Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
        }

        /// <summary>One frame of 1/30 s, paced in real time.</summary>
        public static void Frame()
        {
            // A frame that throws is logged and the loop goes on.
            try { Engine.Tick(FrameTime); } catch (Exception e) { Engine.LogException(e); }
            // The schedule moves on by FrameMs but never lags real time by more than 100 ms. After
            // a 1 s stall at 33 ms per frame, only about three frames run without sleeping instead
            // of thirty.
            nextFrame = Math.Max(nextFrame + FrameMs, clock.Elapsed.TotalMilliseconds - 100);
            int wait = (int)(nextFrame - clock.Elapsed.TotalMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }

        /// <summary>Runs at least `frames` frames, then on until the screen has stayed the same for 10 frames, at least 0.3 s
        /// have passed, no WWW request is pending and the game's loading indicator (an active child of its LoadingLayer,
        /// shown while it waits for the servers) is hidden; at most MaxSettle seconds. Sprites are left out of the comparison:
        /// animations change them every few frames.</summary>
        public static void Settle(int frames = 30)
        {
            var sw = Stopwatch.StartNew();
            string last = null;
            // n counts frames run. same counts how many frames in a row showed the same text as
            // the frame before.
            for (int n = 1, same = 0; ; n++)
            {
                Frame();
                string s = Regex.Replace(Screen(), @"^ *sprite .*\n", "", RegexOptions.Multiline);
                same = s == last ? same + 1 : 0;
                last = s;
                // All conditions must hold in the same frame. Any change to the screen restarts
                // the count of ten.
                if (n >= frames && same >= 10 && sw.Elapsed.TotalSeconds >= 0.3 && Engine.PendingRequests == 0 && !Loading()) break;
                // The cap ends the wait even while loading or with requests pending, and nothing
                // is reported.
                if (sw.Elapsed.TotalSeconds >= MaxSettle) break;
            }
        }

        static bool Loading()
        {
            var layer = GameObject.Find("LoadingLayer");
            // Only the direct children of LoadingLayer are checked, by their own active flag. No
            // LoadingLayer means not loading.
            return layer != null && layer.transform.Cast<Transform>().Any(k => k.gameObject.activeSelf);
        }

        /// <summary>Runs one typed line (not quit); returns what it has to say (e.g. "no such object: x").</summary>
        public static string Execute(string line)
        {
            // Example: "type chat hello  world" gives cmd "type", name "chat" and text "hello
            // world". Only one space after the name is dropped, so further spaces stay in the
            // text.
            var m = Regex.Match(line.Trim(), @"^(\S+)(?:\s+(\S+))?(?:\s(.*))?$");
            string cmd = m.Groups[1].Value, name = m.Groups[2].Value, text = m.Groups[3].Value;
            try
            {
                GameObject go = null;
                // Only click and type need an object. A missing one returns before any frame runs.
                if ((cmd == "click" || cmd == "type") && (go = Find(name)) == null) return "no such object: " + name + "\n";
                switch (cmd)
                {
                    case "click":
                        UICamera.Click(go);
                        break;
                    case "type":
                        var input = go.GetComponent<UIInput>();
                        var label = go.GetComponent<UILabel>();
                        if (input != null) input.value = text;
                        else if (label != null) label.text = text;
                        else return "no UIInput or UILabel on " + name + "\n";
                        break;
                    case "key":
                        KeyCode key;
                        if (!Enum.TryParse(name, true, out key)) return "no such key: " + name + "\n";
                        Engine.PressKey(key);
                        break;
                    case "frames":
                        int n;
                        if (!int.TryParse(name, out n)) return "frames N: N is a number\n";
                        // This runs exactly N frames without settling. Zero or a negative N runs
                        // none.
                        for (int i = 0; i < n; i++) Frame();
                        return "";
                    default:
                        return "unknown command: " + cmd + " (click NAME, type NAME TEXT, key KEYCODE, frames N, quit)\n";
                }
            }
            catch (Exception e) { Engine.LogException(e); }
            Settle();
            return "";
        }

        // ---- the screen as text ----

        static Component View(GameObject g)
        {
            return viewType == null ? null : g.GetComponents<Component>().FirstOrDefault(viewType.IsInstanceOfType);
        }

        // Active objects carrying a WView and not inside another one, in scene order.
        static List<GameObject> Windows(GameObject g, List<GameObject> into)
        {
            if (!g.activeInHierarchy) return into;
            // The walk stops at a window, so windows nested inside it are not listed on their own.
            if (View(g) != null) into.Add(g);
            else foreach (Transform k in g.transform) Windows(k.gameObject, into);
            return into;
        }

        static List<GameObject> Windows() { return Engine.Roots.ToArray().SelectMany(r => Windows(r, new List<GameObject>())).ToList(); }

        /// <summary>Each visible window with its active labels, inputs, toggles and sprites, in scene order (topmost last);
        /// widgets outside windows between two windows form a block too (if it has a label), named by their common parent.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            var run = new List<KeyValuePair<GameObject, string>>();
            // Labels that belong to an input are left out of the listing, so the input's text is
            // not shown twice.
            var inputLabels = new HashSet<UILabel>(Engine.Roots.ToArray().SelectMany(r => r.GetComponentsInChildren<UIInput>(true))
                .Select(i => i.label ?? i.GetComponentInChildren<UILabel>(true)));
            Action flush = () =>
            {
                // A run without any label prints nothing.
                if (run.Any(l => l.Value.StartsWith("label ")))
                {
                    var head = run[0].Key;
                    while (run.Any(l => !Under(l.Key, head)) && head.transform.parent != null) head = head.transform.parent.gameObject;
                    sb.Append("== ").Append(head.name).Append('\n');
                    foreach (var l in run) sb.Append("  ").Append(l.Value).Append('\n');
                }
                run.Clear();
            };
            foreach (var root in Engine.Roots.ToArray()) Visit(root, run, inputLabels, w =>
            {
                // A window closes the run before it, so loose widgets on either side of it form
                // separate blocks.
                flush();
                sb.Append("== ").Append(w.name).Append(" (").Append(View(w).GetType().Name).Append(")\n");
                var lines = new List<KeyValuePair<GameObject, string>>();
                // With no onWindow, nested windows are walked as plain widgets of this one.
                Visit(w, lines, inputLabels, null);
                foreach (var l in lines) sb.Append("  ").Append(l.Value).Append('\n');
            });
            flush();
            return sb.ToString();
        }

        static bool Under(GameObject g, GameObject ancestor)
        {
            for (var t = g.transform; t != null; t = t.parent) if (t.gameObject == ancestor) return true;
            return false;
        }

        // Collects the widget lines of the active objects at and below g, depth first; windows go to onWindow (when given).
        static void Visit(GameObject g, List<KeyValuePair<GameObject, string>> into, HashSet<UILabel> inputLabels, Action<GameObject> onWindow)
        {
            if (!g.activeInHierarchy) return;
            // A window's own widgets go into its block, not into the surrounding run.
            if (onWindow != null && View(g) != null) { onWindow(g); return; }
            foreach (var c in g.GetComponents<Component>())
            {
                string kind = null, value = null;
                // The else-if order gives each component at most one kind. Sprites with no name
                // are left out.
                if (c is UILabel && !inputLabels.Contains((UILabel)c)) { kind = "label"; value = ((UILabel)c).text; }
                else if (c is UIInput) { kind = "input"; value = ((UIInput)c).value; }
                else if (c is UIToggle) { kind = "toggle"; value = ((UIToggle)c).value ? "on" : "off"; }
                else if (c is UISprite && ((UISprite)c).spriteName != "") { kind = "sprite"; value = ((UISprite)c).spriteName; }
                // Line breaks are escaped so each widget stays on one line. flush relies on each
                // line starting with its kind.
                if (kind != null) into.Add(new KeyValuePair<GameObject, string>(g, kind + " " + g.name + ": " + value.Replace("\r", "").Replace("\n", "\\n")));
            }
            foreach (Transform k in g.transform) Visit(k.gameObject, into, inputLabels, onWindow);
        }

        // ---- finding objects by NAME ----

        /// <summary>The active object named NAME: "a", "a/b" (b below a), "cell#2" (the third of the siblings named cell);
        /// a name also matches its "(Clone)" copies; searched in the windows from the topmost down, then in the whole scene.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            var wins = Windows();
            // The topmost window is searched first, so a name there wins over the same name in a
            // window below it.
            for (int i = wins.Count - 1; i >= 0; i--)
            {
                var found = Match(new[] { wins[i] }, parts, 0);
                if (found != null) return found;
            }
            return Match(Engine.Roots.ToArray(), parts, 0);
        }

        static GameObject Match(IEnumerable<GameObject> scopes, string[] parts, int at)
        {
            // The lazy group leaves a trailing "#digits" to the index. "cell#2" gives cell and 2,
            // while "a#b" stays a plain name.
            var m = Regex.Match(parts[at], @"^(.*?)(?:#(\d+))?$");
            string name = m.Groups[1].Value;
            var cands = new List<GameObject>();
            // Only the first part may match the scope object itself. Later parts search anywhere
            // below the previous match, not just among its children.
            foreach (var s in scopes) Collect(s, name, at == 0, cands);
            if (m.Groups[2].Success)
            {
                int index = int.Parse(m.Groups[2].Value);
                // The index is zero-based and counts among candidates sharing a parent, in
                // depth-first order. Parents with too few such children drop out.
                cands = cands.GroupBy(c => c.transform.parent).Where(grp => grp.Count() > index).Select(grp => grp.ElementAt(index)).ToList();
            }
            foreach (var c in cands)
            {
                if (at == parts.Length - 1) return c;
                // If the rest of the path fails below this candidate, the next candidate is tried.
                var found = Match(new[] { c }, parts, at + 1);
                if (found != null) return found;
            }
            return null;
        }

        // Active objects named `name` (or "name(Clone)") at or below g (depth first); g itself only when self.
        static void Collect(GameObject g, string name, bool self, List<GameObject> into)
        {
            if (!g.activeInHierarchy) return;
            // Instantiate names its copies with "(Clone)" appended without a space.
            if (self && (g.name == name || g.name == name + "(Clone)")) into.Add(g);
            foreach (Transform k in g.transform) Collect(k.gameObject, name, true, into);
        }
    }
}
