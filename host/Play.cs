// The game's host: plays a script of a player's input (T2048_INPUT) between frames. Each step waits for its target, then delivers what NGUI's UICamera would send to the object under the finger (SendMessage of OnPress, OnClick, OnDrag), what a keyboard leaves in a UIInput, or what the engine raises; `show` prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace T2048Host
{
    /// <summary>
    /// Load checks every line before anything runs, so a bad step fails at once. After that the
    /// host calls Frame between frames, and Frame moves one step enumerator forward per call, using
    /// m_Index, m_Step and m_Waited as shared state.
    /// </summary>
    public sealed class Play
    {
        /// <summary>
        /// Each kept step as its 1-based line number in the file and its raw text. Blank and #
        /// lines are dropped, but the numbers still match the file for error messages.
        /// </summary>
        private readonly List<KeyValuePair<int, string>> m_Lines = new List<KeyValuePair<int, string>>();
        /// <summary>
        /// How long, in wall-clock seconds, a step may keep yielding the same non-null wait reason
        /// before Frame fails it.
        /// </summary>
        private readonly float m_StepSeconds;
        /// <summary>
        /// Runs only while a step is waiting on something. It is reset when a step starts and
        /// whenever the step yields null.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch m_Waited = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Index into m_Lines of the current step. It equals m_Lines.Count once every step has
        /// finished.
        /// </summary>
        private int m_Index;
        /// <summary>
        /// Null between steps. Frame then builds the next one from Run.
        /// </summary>
        private IEnumerator<string> m_Step;

        // 0 while the script runs or when it is done, else the host's exit code.
        public int ExitCode { get; private set; }
        /// <summary>
        /// Set only when Frame reaches the end of the script. A failed run leaves it false and sets
        /// ExitCode instead.
        /// </summary>
        public bool Done { get; private set; }

        private Play(float stepSeconds)
        {
            m_StepSeconds = stepSeconds;
        }

        // The script at that path, or null (with one line written) when a line is not a step.
        public static Play Load(string path, float stepSeconds)
        {
            Play play = new Play(stepSeconds);
            string[] lines;
            try
            {
                // Only IO and access errors are turned into a null result. Any other exception
                // from the read propagates to the caller.
                lines = File.ReadAllLines(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Debug.Log("[T2048Host] play script " + path + ": " + e.Message);
                return null;
            }
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                {
                    continue;
                }
                // The text is trimmed and non-empty here, so Words returns at least one word and
                // Problem can read w[0].
                string problem = Problem(Words(text));
                if (problem != null)
                {
                    Debug.Log("[T2048Host] play script line " + (i + 1) + ": " + text + ": " + problem);
                    return null;
                }
                // The untrimmed line is kept because the type step reads its text from the raw
                // line with a regex.
                play.m_Lines.Add(new KeyValuePair<int, string>(i + 1, lines[i]));
            }
            return play;
        }

        // Called between frames; true when the host should stop.
        public bool Frame()
        {
            if (m_Step == null)
            {
                if (m_Index == m_Lines.Count)
                {
                    Done = true;
                    Debug.Log("[T2048Host] play script done");
                    return true;
                }
                // A fresh enumerator runs nothing until MoveNext, so the step's first action
                // happens in the MoveNext call below on this same frame.
                m_Step = Run(m_Lines[m_Index].Value).GetEnumerator();
                m_Waited.Reset();
            }
            bool more;
            try
            {
                // MoveNext runs the step's code up to its next yield. The
                // InvalidOperationException thrown by type and snap becomes a script failure,
                // while any other exception propagates out of Frame.
                more = m_Step.MoveNext();
            }
            catch (InvalidOperationException e)
            {
                return Fail(e.Message);
            }
            // A finished step hands over to the next one on the following call. Every step, even
            // show, therefore uses at least one Frame.
            if (!more)
            {
                m_Step = null;
                m_Index++;
                return false;
            }
            // A null yield means the step is only letting frames pass, as in hold or wait
            // <seconds>. Resetting the stopwatch keeps that time from counting toward the timeout.
            if (m_Step.Current == null)
            {
                m_Waited.Reset();
                return false;
            }
            // Start resumes timing, so the stopwatch measures the time since the first of an
            // unbroken run of waiting yields. Example: with 5 seconds allowed, a target missing
            // for frames spanning 5.1 s fails the step.
            m_Waited.Start();
            if (m_Waited.Elapsed.TotalSeconds > m_StepSeconds)
            {
                return Fail("timed out after " + m_StepSeconds + " s waiting for " + m_Step.Current);
            }
            return false;
        }

        // The host stopped before the script's end (T2048_MAX_SECONDS, Ctrl-C or the game quit).
        public void Stopped()
        {
            // Fails only when nothing has ended the run already and a step is still pending. The
            // m_Index check also guarantees that Fail can index m_Lines.
            if (!Done && ExitCode == 0 && m_Index < m_Lines.Count)
            {
                Fail("the host stopped before this step ended");
            }
        }

        private bool Fail(string why)
        {
            // Blames the step at m_Index, so it needs m_Index to be below m_Lines.Count.
            KeyValuePair<int, string> line = m_Lines[m_Index];
            Debug.Log("[T2048Host] play script line " + line.Key + ": " + line.Value.Trim() + ": " + why);
            // Returns true so that the caller of Frame stops the host.
            ExitCode = 1;
            return true;
        }

        private static string[] Words(string text)
        {
            // Tabs and runs of spaces count as a single separator, so "tap   A" is two words.
            return text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string Problem(string[] w)
        {
            float number;
            TGlobalEnum.MODULE_TYPE module;
            switch (w[0])
            {
                case "show":
                    return w.Length == 1 ? null : "show takes nothing";
                // Only "wait no X" and "wait module M" may have three words. Any two-word wait
                // passes here, and Run later decides between seconds and an object by whether the
                // word parses as a number.
                case "wait":
                    if (w.Length == 3 && w[1] == "no")
                    {
                        return null;
                    }
                    if (w.Length == 3 && w[1] == "module")
                    {
                        // The module name must parse as a MODULE_TYPE, so a misspelt module fails
                        // at load time instead of timing out.
                        return Enum.TryParse(w[2], out module) ? null : "no MODULE_TYPE " + w[2];
                    }
                    return w.Length == 2 ? null : "wait module <MODULE_TYPE>, wait <object>, wait no <object> or wait <seconds>";
                case "tap":
                    return w.Length == 2 ? null : "tap <object>";
                case "hold":
                    return w.Length == 3 && Number(w[2], out number) ? null : "hold <object> <seconds>";
                case "swipe":
                    return w.Length == 3 && Array.IndexOf(new string[] { "left", "right", "up", "down" }, w[2]) >= 0 ? null : "swipe <object> <left|right|up|down>";
                case "drag":
                    return w.Length == 4 && Number(w[2], out number) && Number(w[3], out number) ? null : "drag <object> <dx> <dy>";
                case "type":
                    // Only the object is required. The text may be empty or span several words,
                    // because Run reads it back from the raw line.
                    return w.Length >= 2 ? null : "type <object> <text>";
                case "event":
                    // The value may span several words, and Run joins them again.
                    return w.Length >= 3 ? null : "event <object> <message> [value]";
                case "snap":
                    return w.Length == 3 ? null : "snap <object> <file>";
                default:
                    return "no step " + w[0];
            }
        }

        private static bool Number(string text, out float value)
        {
            // The invariant culture makes "1.5" parse the same way whatever the machine's locale
            // is.
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        // A step: yields between frames, the thing it waits for while it waits (counted against
        // T2048_STEP_SECONDS) or null while frames just pass.
        private static IEnumerable<string> Run(string line)
        {
            string[] w = Words(line.Trim());
            float number;
            if (w[0] == "show")
            {
                Show();
                yield break;
            }
            // `wait no <object>`: until no active object's path ends with it.
            if (w[0] == "wait" && w.Length == 3 && w[1] == "no")
            {
                // The hierarchy is rebuilt on every frame. A match must be the whole path or a
                // suffix starting at a slash, so "Panel/Button" matches "UI Root/Panel/Button" but
                // not "UI Root/MyPanel/Button".
                while (Hierarchy().Exists(go => PathOf(go) == w[2] || PathOf(go).EndsWith("/" + w[2])))
                {
                    yield return "no active " + w[2];
                }
                yield break;
            }
            // Problem allows only the no and module forms to have three words, and "no" was
            // handled above, so this is "wait module".
            if (w[0] == "wait" && w.Length == 3)
            {
                while (!IsModule(w[2]))
                {
                    yield return "module " + w[2];
                }
                yield break;
            }
            // If w[1] does not parse as a number, the step falls through and waits for an object
            // of that name.
            if (w[0] == "wait" && Number(w[1], out number))
            {
                float end = Time.time + number;
                // The 0.0001 tolerance keeps float rounding near the end time from costing one
                // more frame. Null yields mean this wait never counts toward the timeout.
                while (Time.time < end - 0.0001f)
                {
                    yield return null;
                }
                yield break;
            }
            GameObject go;
            string waiting;
            // Each frame tries again, and the yielded reason says what is missing, so a target
            // that never appears ends in the step timeout.
            while ((go = Target(w[1], out waiting)) == null)
            {
                yield return waiting;
            }
            switch (w[0])
            {
                case "tap":
                    // Press, one frame, then release and click, in the order the host sends for a
                    // real tap.
                    Send(go, "OnPress", true);
                    yield return null;
                    Send(go, "OnPress", false);
                    Send(go, "OnClick", null);
                    break;
                case "hold":
                    Send(go, "OnPress", true);
                    Number(w[2], out number);
                    float end = Time.time + number;
                    // The do-while yields at least one frame, so even "hold X 0" has a frame
                    // between press and release.
                    do
                    {
                        yield return null;
                    }
                    while (Time.time < end - 0.0001f);
                    Send(go, "OnPress", false);
                    Send(go, "OnClick", null);
                    break;
                case "swipe":
                    // Each of the four moves is 50 pixels, 200 in all, starting from the screen's
                    // centre. Every OnDrag carries the delta of one move, not the running total.
                    Vector2 step = w[2] == "left" ? new Vector2(-50f, 0f) : w[2] == "right" ? new Vector2(50f, 0f) : w[2] == "up" ? new Vector2(0f, 50f) : new Vector2(0f, -50f);
                    Input.mousePosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
                    Send(go, "OnPress", true);
                    for (int i = 0; i < 4; i++)
                    {
                        yield return null;
                        Input.mousePosition += new Vector3(step.x, step.y, 0f);
                        Send(go, "OnDrag", step);
                    }
                    yield return null;
                    Send(go, "OnPress", false);
                    break;
                case "drag":
                    float dx, dy;
                    Number(w[2], out dx);
                    Number(w[3], out dy);
                    // A single move of dx, dy between press and release, with one frame on each
                    // side.
                    Send(go, "OnPress", true);
                    yield return null;
                    Input.mousePosition += new Vector3(dx, dy, 0f);
                    Send(go, "OnDrag", new Vector2(dx, dy));
                    yield return null;
                    Send(go, "OnPress", false);
                    break;
                case "type":
                    UIInput input = go.GetComponent<UIInput>();
                    if (input == null)
                    {
                        throw new InvalidOperationException(w[1] + " has no UIInput");
                    }
                    // The regex takes everything after the object and one space, so extra spaces
                    // and tabs stay in the text. Example: "type Name  a b" sets " a b". The value
                    // is assigned directly, with no key events.
                    input.value = Regex.Match(line, @"^\s*type\s+\S+ ?(.*)$").Groups[1].Value;
                    break;
                case "event":
                    // Words from the fourth on are joined again with single spaces before Value
                    // types them. Example: "event Btn OnToggle true" sends the bool true.
                    Send(go, w[2], w.Length > 3 ? Value(string.Join(" ", w, 3, w.Length - 3)) : null);
                    break;
                case "snap":
                    // A photo of the screen: the picture the object's UITexture shows, written as a PNG file.
                    UITexture picture = go.GetComponent<UITexture>();
                    // A UITexture whose texture is not a Texture2D counts as showing no picture.
                    Texture2D shown = picture == null ? null : picture.mainTexture as Texture2D;
                    if (shown == null)
                    {
                        throw new InvalidOperationException(w[1] + " shows no picture");
                    }
                    // A relative file name is resolved against the host's working directory.
                    File.WriteAllBytes(w[2], shown.EncodeToPNG());
                    break;
                default:
                    break; // wait <object>
            }
        }

        private static void Send(GameObject go, string message, object value)
        {
            // DontRequireReceiver means a message no component handles is dropped without an
            // error.
            go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Tried in order bool, int, float, string. "True" gives a bool, "3" an int, "3.5" or "1e3"
        /// a float, and anything else stays text.
        /// </summary>
        private static object Value(string text)
        {
            bool flag;
            int whole;
            float number;
            if (bool.TryParse(text, out flag))
            {
                return flag;
            }
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
            {
                return whole;
            }
            return Number(text, out number) ? (object)number : text;
        }

        private static bool IsModule(string name)
        {
            // With no module system or no current module the answer is false, so the wait goes on.
            TModuleBase module = TModuleSystem.Instance == null ? null : TModuleSystem.Instance.CurrentModule();
            return module != null && ((TGlobalEnum.MODULE_TYPE)module.ModuleID).ToString() == name;
        }

        // The one active object whose path ends with `path`, once its collider (if any) is enabled;
        // else null and what is missing.
        private static GameObject Target(string path, out string waiting)
        {
            // `<path>#<n>`: the n-th (from 1, in hierarchy order) of the objects the path matches, for rows of one template.
            Match nth = Regex.Match(path, @"^(.+)#([1-9][0-9]*)$");
            // An index of 0 means the path has no #n suffix. The regex accepts only n from 1 up
            // without leading zeros, so "Row#0" is treated as a plain name.
            int index = nth.Success ? int.Parse(nth.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
            path = nth.Success ? nth.Groups[1].Value : path;
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Hierarchy())
            {
                string full = PathOf(go);
                if (full == path || full.EndsWith("/" + path))
                {
                    found.Add(go);
                }
            }
            if (index > 0)
            {
                // With a suffix, only the n-th match is kept. Fewer matches than n counts as none
                // found, and the step keeps waiting.
                found = found.Count >= index ? found.GetRange(index - 1, 1) : new List<GameObject>();
            }
            if (found.Count != 1)
            {
                // Two or more matches also mean waiting, until all but one are inactive or the
                // step times out.
                waiting = found.Count == 0 ? "active " + path + (index > 0 ? " #" + index : string.Empty) : "one of " + found.Count + " active " + path;
                return null;
            }
            Collider collider = found[0].GetComponent<Collider>();
            waiting = "the collider of " + path + " to be enabled";
            // An object without a collider is returned at once. Only a present but disabled
            // collider holds the step back.
            return collider != null && !collider.enabled ? null : found[0];
        }

        // The active objects in the hierarchy's order: roots in the order they were made, each
        // followed by its children.
        private static List<GameObject> Hierarchy()
        {
            // Only roots start a walk, so each object appears once, listed after its parent.
            List<GameObject> list = new List<GameObject>();
            foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            {
                Transform t = ((GameObject)found).transform;
                if (t.parent == null)
                {
                    Collect(t, list);
                }
            }
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            // An inactive object hides its whole subtree, because Collect does not descend below
            // it.
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            list.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), list);
            }
        }

        private static string PathOf(GameObject go)
        {
            // Names joined from the root down with "/", for example "UI Root/Panel/Button". Target
            // and "wait no" match against this path.
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.gameObject.name + "/" + path;
            }
            return path;
        }

        // The screen as a player reads it: each active, enabled label's text, then each active,
        // enabled sprite's name.
        private static void Show()
        {
            // The current module's name comes first so the output shows which screen the text
            // belongs to.
            TModuleBase module = TModuleSystem.Instance == null ? null : TModuleSystem.Instance.CurrentModule();
            Debug.Log("=== show: module " + (module == null ? "none" : ((TGlobalEnum.MODULE_TYPE)module.ModuleID).ToString()) + " ===");
            List<GameObject> scene = Hierarchy();
            foreach (GameObject go in scene)
            {
                // Labels and sprites are listed in two separate passes, so all label lines come
                // before all sprite lines.
                foreach (UILabel label in go.GetComponents<UILabel>())
                {
                    if (label.enabled)
                    {
                        // Line breaks are escaped so that each label stays on a single log line.
                        Debug.Log("label  " + PathOf(go) + ": " + label.text.Replace("\n", "\\n"));
                    }
                }
            }
            foreach (GameObject go in scene)
            {
                foreach (UISprite sprite in go.GetComponents<UISprite>())
                {
                    if (sprite.enabled)
                    {
                        Debug.Log("sprite " + PathOf(go) + ": " + sprite.spriteName);
                    }
                }
            }
            // The options (TGameSetting): the audio manager's state, and the PlayerPrefs the next start reads (with its defaults).
            if (TAudioManager.Instance != null)
            {
                TAudioManager audio = TAudioManager.Instance;
                // The invariant culture prints the volumes with a decimal point on every locale.
                Debug.Log(string.Format(CultureInfo.InvariantCulture, "audio  music mute {0} volume {1}, sound mute {2} volume {3}; prefs Music {4} Sound {5} MusicVolume {6} SoundVolume {7}",
                    audio.IsBGMMute, audio.BGMVolume, audio.IsSEMute, audio.SEVolume, PlayerPrefs.GetInt("Music", 1), PlayerPrefs.GetInt("Sound", 1),
                    PlayerPrefs.GetFloat("MusicVolume", 0.5f), PlayerPrefs.GetFloat("SoundVolume", 1f)));
            }
            Debug.Log("=== end of show ===");
        }
    }
}
