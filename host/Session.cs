// One run of the game: builds the first scene, turns each typed command into the frames, taps and
// button clicks that a player makes, and returns what it caused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Only one session is current at a time: log messages go to the current one's output.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Set by the constructor and again by each Run, so logs from a command land in the session
        /// that runs it.
        /// </summary>
        static Session current;
        /// <summary>
        /// PurchaseScript methods with these names are sent through AppStore.Buy instead of being
        /// called directly.
        /// </summary>
        static readonly string[] paidPacks = { "SmallPack", "BagPack", "BarrelPack", "BoxPack", "TrunkPack" };
        /// <summary>
        /// Holds both printed lines and log messages until Run returns and clears them.
        /// </summary>
        readonly StringBuilder output = new StringBuilder();
        public bool Ended { get; private set; }

        static Session()
        {
            // Plain logs keep their text; other types are prefixed, so a warning "x" with an empty
            // stack becomes "Warning: x".
            Application.logMessageReceived += (text, stack, type) =>
                current?.output.AppendLine(type == LogType.Log ? text : type + ": " + text + (stack == "" ? "" : " " + stack));
        }

        public Session(string scene = "MainMenu")
        {
            current = this;
            // The engine is reset before the scenes are registered and the first scene loads, and
            // one step runs it before any command.
            Engine.Reset();
            // Ads start ready; the ads command can switch them off.
            ZalrefenSdk.adsReady = true;
            Scenes.Register();
            Engine.LoadScene(scene);
            Engine.Step();
        }

        void Print(string line) { Console.WriteLine(line); output.AppendLine(line); }

        /// <summary>Runs one command line and returns everything it printed.</summary>
        public string Run(string line)
        {
            // Makes this session current again, in case another was created since.
            current = this;
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line, or any line after the session has ended, runs as "wait" with no
            // argument, which is zero frames.
            if (words.Length == 0 || Ended) words = new[] { "wait" };
            // Missing words read as "", so commands can check or default them.
            string Arg(int i) { return words.Length > i ? words[i] : ""; }
            try { Command(words, Arg); }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { Print("not a fitting value in: " + line); }
            var printed = output.ToString();
            output.Clear();
            return printed;
        }

        void Command(string[] words, Func<int, string> Arg)
        {
            // Input-like commands call Engine.Starts before acting.
            if (new[] { "click", "tap", "hold", "type", "toggle" }.Contains(words[0])) Engine.Starts();
            switch (words[0])
            {
                case "wait": Frames(Seconds(Arg(1))); break;
                // Everything after the method name is joined back into one argument, so it may
                // contain spaces.
                case "click": Click(Arg(1), Arg(2), string.Join(" ", words.Skip(3))); break;
                case "type":
                    if (Find(Arg(1))?.GetComponent<InputField>() is InputField field) field.text = string.Join(" ", words.Skip(2));
                    else Print("type: no input field " + Arg(1));
                    break;
                case "toggle":
                    // Any second word other than "on" turns the toggle off.
                    if (Find(Arg(1))?.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = Arg(2) == "on";
                    else Print("toggle: no toggle " + Arg(1));
                    break;
                case "tap": Touch(Arg(1), 1); break;
                case "hold": Touch(Arg(1), Seconds(Arg(2))); break;
                case "show": if (Find(Arg(1)) is GameObject shown) Show(shown, ""); else Print("show: no object " + Arg(1)); break;
                case "prefs":
                    // Lists only the properties declared on Preferences itself, read from its
                    // Instance.
                    Print(string.Join(" ", typeof(Preferences).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Select(p => p.Name + "=" + p.GetValue(Preferences.Instance))));
                    break;
                // Ads are on for any argument but "off", including none.
                case "ads": ZalrefenSdk.adsReady = Arg(1) != "off"; Print("ads " + (ZalrefenSdk.adsReady ? "on" : "off")); break;
                case "gizmos":
                    // The drawn list is cleared first so that only this call's gizmos from active
                    // objects are printed.
                    Gizmos.drawn.Clear();
                    foreach (var g in Engine.Objects.Where(o => o.activeInHierarchy))
                        foreach (var b in g.GetComponents<MonoBehaviour>()) Engine.Send(b, "OnDrawGizmos");
                    Gizmos.drawn.ForEach(Print);
                    break;
                case "quit": Ended = true; Print("quit"); break;
                default: Print("unknown command: " + words[0]); break;
            }
        }

        static int Seconds(string s)
        {
            // Seconds are divided by the frame time and rounded, parsed with the invariant culture
            // so "1.5" works in every locale; with a frame time of 0.02, "1.5" gives 75 frames.
            return (int)Math.Round(float.Parse(s == "" ? "0" : s, CultureInfo.InvariantCulture) / Engine.FrameTime);
        }

        void Frames(int count)
        {
            // Stops early once the session ends, including when the game asks to quit during a
            // frame.
            for (int i = 0; i < count && !Ended; i++)
            {
                Engine.Step();
                if (Application.quitRequested) { Ended = true; Print("the game quit"); }
            }
        }

        /// <summary>The active object of that name, else an inactive one.</summary>
        public static GameObject Find(string name)
        {
            var all = Engine.Objects.Where(g => g.name == name).ToList();
            // Objects share names across scenes and rows, so an active match is preferred over an
            // inactive one.
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        }

        /// <summary>What a UI button does: calls the public method on the script of the object named NAME, or
        /// on the scene's first script of type NAME; the app store stands before the gem packs. A button that is
        /// off does nothing; SetActive shows or hides the object, as a button wired to it does.</summary>
        void Click(string name, string method, string arg)
        {
            var named = Find(name);
            // Only a named object with a disabled Button blocks the click; objects without a
            // Button go on.
            if (named?.GetComponent<Button>() is Button button && !button.enabled) { Print("click: " + name + " is off"); return; }
            // Only the exact text "true" shows the object; any other argument hides it.
            if (method == "SetActive" && named) { named.SetActive(arg == "true"); Frames(1); return; }
            var scripts = Engine.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            // Scripts on the object of that name are tried before scripts whose type has that
            // name, and the first with a public instance method of that name wins.
            var m = scripts.Where(s => s.gameObject.name == name).Concat(scripts.Where(s => s.GetType().Name == name))
                .Select(s => (s, m: s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance)))
                .FirstOrDefault(x => x.m != null);
            if (m.s == null) { Print("click: no " + name + "." + method); return; }
            var p = m.m.GetParameters();
            if (p.Length > 1) { Print("click: " + method + " takes " + p.Length + " values, a button gives one"); return; }
            // The argument text is converted to the parameter's type; a bad value throws, and Run
            // reports it.
            object[] args = p.Length == 0 ? new object[0] : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) };
            Action call = () => Engine.Send(m.s, method, args);
            // Paid packs go to AppStore.Buy with the call, and any other click is sent at once.
            if (m.s.GetType().Name == "PurchaseScript" && paidPacks.Contains(method)) AppStore.Buy(method, call);
            else call();
            // One frame runs so that the click's effects show in this command's output.
            Frames(1);
        }

        /// <summary>A touch where the object shows through Camera.main; on the fire area of a fight it also
        /// sets PreventRayUI.touch, as the fire buttons' EventTrigger does.</summary>
        void Touch(string name, int frames)
        {
            var g = Find(name);
            var cam = Camera.main;
            // The object must be active in the hierarchy and a camera tagged MainCamera must
            // exist.
            if (g == null || !g.activeInHierarchy || cam == null) { Print("tap: " + name + " is not shown"); return; }
            var box = g.GetComponent<BoxCollider>();
            // Aims at the box collider's centre scaled by the object's size, ignoring its
            // rotation, or at the object's position when it has no box.
            var point = cam.WorldToScreenPoint(box ? g.transform.position + Vector3.Scale(g.transform.lossyScale, box.center) : g.transform.position);
            // A point behind the camera (z ≤ 0) or outside the screen cannot be tapped.
            if (point.z <= 0 || point.x < 0 || point.y < 0 || point.x > Screen.width || point.y > Screen.height) { Print("tap: " + name + " is not in view"); return; }
            Input.Press(point);
            var prevent = Object.FindObjectOfType<PreventRayUI>();
            // The fire flag is set only while some fire button is shown and takes raycasts.
            if (prevent && Scenes.fireButtons.Any(i => i && i.raycastTarget && i.gameObject.activeInHierarchy)) prevent.touch = true;
            // A tap holds for one frame, and a hold of 0 seconds still holds for one.
            Frames(Math.Max(1, frames));
            Input.Release();
            // The flag is cleared with the release, so it lasts exactly as long as the press.
            if (prevent) prevent.touch = false;
        }

        void Show(GameObject g, string indent)
        {
            // Up to two decimals in the invariant culture: 0.5 gives "0.5", 1 gives "1" and 0.333
            // gives "0.33".
            string N(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
            // "(inactive)" marks only an object switched off itself, not one hidden by an inactive
            // parent.
            var parts = new List<string> { indent + g.name + (g.activeSelf ? "" : " (inactive)") };
            foreach (var c in g.GetComponents<Component>())
            {
                if (c is Text t) parts.Add("text \"" + t.text + "\" alpha " + N(t.color.a));
                if (c is InputField f) parts.Add("input \"" + f.text + "\"");
                if (c is Image i) parts.Add("image " + (i.sprite ? i.sprite.name + " " : "") + "fill " + N(i.fillAmount) + " alpha " + N(i.color.a));
                if (c is Slider s) parts.Add("slider " + s.value + "/" + s.maxValue);
                if (c is Toggle o) parts.Add("toggle " + (o.isOn ? "on" : "off"));
                if (c is Button b) parts.Add("button " + (b.enabled ? "on" : "off"));
                if (c is AudioSource a) parts.Add("audio " + (a.enabled ? "on" : "off") + (a.lastPlayed ? " played " + a.lastPlayed.name : ""));
                if (c is Canvas v) parts.Add("canvas " + (v.enabled ? "on" : "off"));
                // Each texture offset on the renderer's material is reported.
                if (c is Renderer r) parts.AddRange(r.material.offsets.Select(o => "offset " + o.Key + " " + o.Value));
            }
            parts.Add("at " + g.transform.position + " facing " + g.transform.forward);
            Print(string.Join(", ", parts));
            // Children follow their parent, each level indented two more spaces.
            for (int i = 0; i < g.transform.childCount; i++) Show(g.transform.GetChild(i).gameObject, indent + "  ");
        }
    }
}
