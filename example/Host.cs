/*
 * Turns each text line of player actions into calls on the running scene and prints what the
 * player would see. Execute splits a line into words, picks the action by the first word, and
 * hands it to Tap, Trigger, the Input setters, frame stepping or Look. Actions that change the
 * scene end by running an engine step through Guard, which prints an InvalidOperationException's
 * message instead of letting it escape. FindActive and PathOf resolve objects by plain name, slash
 * path or NAME#N index, and they are public static. Start loads the Logo scene and flushes once;
 * after that, Execute is called once per line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The player's verbs: tap, trigger, untrigger, key, touch, tilt, blackscreen, wait and
    /// look, each as the engine would deliver it to the scene.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Every usage text, error message and Look report is written here, and the host never
        /// reads from it.
        /// </summary>
        readonly TextWriter output;

        public Host(TextWriter output)
        {
            this.output = output;
        }

        public void Start()
        {
            SceneManager.LoadScene("Logo");
            // This runs through Guard, so an InvalidOperationException raised while the first
            // scene settles is printed and the host goes on reading lines.
            Guard(Engine.Flush);
        }

        public void Execute(string line)
        {
            // Splitting on a null separator array splits on any whitespace, and RemoveEmptyEntries
            // drops the gaps, so "  tap  A  B " gives exactly three words.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines do nothing, and so does any line whose first word starts with #.
            if (words.Length == 0 || words[0].StartsWith("#"))
                return;
            switch (words[0])
            {
                case "tap":
                    // From four words up, the rest is rejoined with single spaces into one
                    // argument, so "tap Panel SetName Big Car" calls SetName("Big Car"). With
                    // exactly three words, the method must take no player argument.
                    if (words.Length < 3)
                        output.WriteLine("usage: tap OBJECT METHOD [ARG]");
                    else
                        Tap(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    break;
                case "trigger":
                case "untrigger":
                    // Both verbs share the same lookup and differ only in the flag passed to
                    // Trigger, which is true for trigger.
                    if (words.Length < 3)
                        output.WriteLine("usage: " + words[0] + " OBJECT OTHER");
                    else
                        Trigger(words[1], words[2], words[0] == "trigger");
                    break;
                case "key":
                    KeyCode key;
                    // Key names parse case-insensitively against KeyCode, so "key escape" and "key
                    // Escape" press the same key. A missing or unknown name prints the usage.
                    if (words.Length > 1 && Enum.TryParse(words[1], true, out key))
                        Input.PressKey(key);
                    else
                        output.WriteLine("usage: key KEY");
                    break;
                case "touch":
                    // Numbers are read in x y pairs after the verb. Integer division drops an odd
                    // trailing number, so "touch 10 20 30" makes one point (10, 20). A bare
                    // "touch" makes an empty array, which sets no touches.
                    Vector2[] points = new Vector2[(words.Length - 1) / 2];
                    for (int i = 0; i < points.Length; i++)
                        points[i] = new Vector2(Number(words[1 + 2 * i]), Number(words[2 + 2 * i]));
                    Input.SetTouches(points);
                    break;
                case "tilt":
                    // Only x comes from the line, and y stays -1 with z at 0. A bare "tilt" sets
                    // (0, -1, 0), and "tilt 0.5" sets (0.5, -1, 0).
                    Input.acceleration = new Vector3(words.Length > 1 ? Number(words[1]) : 0f, -1f, 0f);
                    break;
                case "blackscreen":
                    // A device that can't draw the effects: every frame shows black.
                    Screen.Fill(Color.black);
                    break;
                case "wait":
                    // With no number, the wait lasts exactly one frame time, which gives one
                    // frame.
                    float seconds = words.Length > 1 ? Number(words[1]) : Engine.FrameTime;
                    // Seconds become a rounded whole number of frames, never fewer than one. If
                    // FrameTime were 0.02, "wait 0.1" would run 5 frames, and "wait 0" would still
                    // run 1.
                    int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FrameTime));
                    // Each frame goes through Guard on its own, so an InvalidOperationException in
                    // one frame is printed and the remaining frames still run.
                    for (int i = 0; i < frames; i++)
                        Guard(Engine.Frame);
                    break;
                case "look":
                    Look();
                    break;
                default:
                    // An unknown verb only prints this line and leaves the scene untouched.
                    output.WriteLine("unknown action: " + words[0]);
                    break;
            }
        }

        static float Number(string s)
        {
            // The invariant culture makes a point always the decimal separator. Text that is not a
            // number makes float.Parse throw FormatException, and neither Number nor Execute
            // catches it.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only InvalidOperationException becomes a printed line; any other exception type goes on
        /// to the caller.
        /// </summary>
        void Guard(Action step)
        {
            try
            {
                step();
            }
            catch (InvalidOperationException e)
            {
                output.WriteLine(e.Message);
            }
        }

        /// <summary>Finds an active object by name, or by its path from a root; NAME#N is the N-th
        /// of that name (from 0), in the order they were made.</summary>
        public static GameObject FindActive(string name)
        {
            // The index form applies only when the last # comes after the first character and the
            // text after it parses as an integer. "Wheel#2" asks for the third match of Wheel,
            // while "#2" or "Car#x" are looked up as plain names.
            int hash = name.LastIndexOf('#'), n;
            // Matching uses Named, so the part before # may be a bare name, a full path or a path
            // tail. ElementAtOrDefault gives null when there are fewer than N + 1 matches.
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
                return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => Named(g, name.Substring(0, hash))).ElementAtOrDefault(n);
            // GameObject.Find gets the first try, and any hit from it is returned directly. Only
            // on a miss are all objects scanned with the looser Named test, taking the first that
            // passes.
            GameObject go = GameObject.Find(name);
            if (go != null)
                return go;
            return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => Named(g, name));
        }

        static bool Named(GameObject g, string name)
        {
            string path = PathOf(g.transform);
            // The slash keeps a tail match on a name boundary: "Panel/Button" matches
            // "Canvas/Panel/Button", but "nel/Button" does not.
            return g.name == name || path == name || path.EndsWith("/" + name);
        }

        public static string PathOf(Transform t)
        {
            // The parent's path is built first by recursion, so a Button under Panel under Canvas
            // gives "Canvas/Panel/Button".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        void Tap(string objectName, string methodName, string arg)
        {
            // A native popup is no scene object: "tap popup BUTTON" answers the newest one.
            if (objectName == "popup" && MNPopup.Top != null)
            {
                // The pressed label is the method word plus any argument, so "tap popup Not now"
                // presses "Not now". The scene is then flushed without any object lookup.
                MNPopup.Top.Press(arg == null ? methodName : methodName + " " + arg);
                Guard(Engine.Flush);
                return;
            }
            // With no popup open, the word popup is looked up like any other object name.
            GameObject go = FindActive(objectName);
            if (go == null)
            {
                output.WriteLine("no active object " + objectName);
                return;
            }
            // Components are tried in GetComponents order. The first one with a public instance
            // method of that name and the wanted arity is called, and that ends the search, so
            // same-named methods on later components are not reached.
            foreach (Component c in go.GetComponents<Component>())
            {
                MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == methodName && Arity(x) == (arg == null ? 0 : 1));
                if (m == null)
                    continue;
                // A parameterless method gets null arguments. A one-parameter method gets a new
                // PointerEventData when the player gave no argument, because Arity counted that
                // parameter as none; otherwise it gets the argument converted to the parameter's
                // type.
                object[] args = m.GetParameters().Length == 0 ? null
                    : new[] { arg == null ? new PointerEventData() : Convert(arg, m.GetParameters()[0].ParameterType) };
                // Reflection wraps an exception thrown inside the method in
                // TargetInvocationException. The inner exception is logged and its message
                // printed, and the flush below still runs.
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                    output.WriteLine("error: " + e.InnerException.Message);
                }
                Guard(Engine.Flush);
                return;
            }
            // This is reached when no component has a fitting method, including a method with that
            // name but a different parameter count.
            output.WriteLine("no method " + methodName + " on " + objectName);
        }

        /// <summary>A press handler (OnPointerClick) takes no argument from the player: the host gives the press.</summary>
        static int Arity(MethodInfo m)
        {
            ParameterInfo[] p = m.GetParameters();
            // A lone PointerEventData parameter counts as zero, so "tap Button OnPointerClick"
            // matches it with no argument. Other methods count their real parameters, so one with
            // two parameters never matches, since Tap asks only for 0 or 1.
            return p.Length == 1 && p[0].ParameterType == typeof(PointerEventData) ? 0 : p.Length;
        }

        static object Convert(string arg, Type type)
        {
            // Only int, float, bool and enums are parsed, with enums matched case-insensitively.
            // Any other parameter type receives the player's text unchanged.
            if (type == typeof(int))
                return int.Parse(arg, CultureInfo.InvariantCulture);
            if (type == typeof(float))
                return Number(arg);
            if (type == typeof(bool))
                return bool.Parse(arg);
            if (type.IsEnum)
                return Enum.Parse(type, arg, true);
            return arg;
        }

        void Trigger(string objectName, string otherName, bool enter)
        {
            // Both names are resolved before either is reported, and when both are missing only
            // objectName is printed.
            GameObject a = FindActive(objectName);
            GameObject b = FindActive(otherName);
            if (a == null || b == null)
            {
                output.WriteLine("no active object " + (a == null ? objectName : otherName));
                return;
            }
            // Disabled colliders don't meet.
            if (!Enabled(a) || !Enabled(b))
                return;
            // Each side receives the other side's collider, so both objects get OnTriggerEnter or
            // OnTriggerExit, a first and then b, before a single flush.
            Deliver(a, b, enter);
            Deliver(b, a, enter);
            Guard(Engine.Flush);
        }

        static bool Enabled(GameObject go)
        {
            // The object's own collider comes first, then the first one among its children. An
            // object with no collider at all counts as enabled, so only a disabled collider stops
            // the exchange.
            Collider collider = go.GetComponent<Collider>() ?? go.GetComponentInChildren<Collider>();
            return collider == null || collider.enabled;
        }

        /// <summary>Sends the trigger message to the collider's object and to its rigidbody's.</summary>
        static void Deliver(GameObject to, GameObject other, bool enter)
        {
            // The collider passed along belongs to the other side. If that side has none, nothing
            // reaches this side, though the reverse delivery may still send.
            Collider collider = other.GetComponent<Collider>() ?? other.GetComponentInChildren<Collider>();
            if (collider == null)
                return;
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            to.SendMessage(message, collider);
            // GetComponentInParent also finds a Rigidbody on the object itself. The check against
            // to prevents a second send in that case, so the rigidbody's object is messaged
            // separately only when it is an ancestor.
            Rigidbody body = to.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != to)
                body.gameObject.SendMessage(message, collider);
        }

        void Look()
        {
            // The report keeps a fixed order: scene name, non-empty Text components, GUI labels,
            // sliders, cars, audible sounds, then open popups. Line breaks in texts are written as
            // " | " so each item stays on one output line.
            output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
            foreach (Text t in Object.FindObjectsOfType<Text>())
                if (!string.IsNullOrEmpty(t.text))
                    output.WriteLine(PathOf(t.transform) + ": " + t.text.Replace("\n", " | "));
            foreach (string label in GUI.Labels)
                output.WriteLine("GUI: " + label);
            // The value is shown with at most one decimal and the maximum in its default form: a
            // slider at 2.46 out of 5 prints "2.5 of 5".
            foreach (Slider s in Object.FindObjectsOfType<Slider>())
                output.WriteLine(PathOf(s.transform) + ": " + s.value.ToString("0.#", CultureInfo.InvariantCulture) + " of " + s.maxValue.ToString(CultureInfo.InvariantCulture));
            // Each axis is rounded to two decimals without trailing zeros, so a car at (1.5, 0,
            // -2.257) prints "1.5, 0, -2.26".
            foreach (CarGameManager car in Object.FindObjectsOfType<CarGameManager>())
                output.WriteLine("car: " + car.name + " at " + string.Join(", ", new[] { car.transform.position.x, car.transform.position.y, car.transform.position.z }.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))));
            foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>())
                if (a.isPlaying && a.clip != null && !a.mute && a.volume > 0f)
                    output.WriteLine("sound: " + a.clip.name + " at volume " + a.volume.ToString("0.##", CultureInfo.InvariantCulture));
            // Each open popup prints its title, message and button labels on one line.
            foreach (MNPopup popup in MNPopup.Open)
                output.WriteLine("popup: " + popup.Title + " | " + popup.Message + " [" + string.Join(", ", popup.Buttons) + "]");
        }
    }
}
