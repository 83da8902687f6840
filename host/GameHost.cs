// The start of the game, in place of Unity's player: it builds the first scene the way Launcher expects it,
// then plays the engine's part only: the clock, the pointer, the keys and a text dump of the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class GameHost
{
    // One LeanLanguage per language, named as Unity names them; Launcher falls back to index 1.
    public static readonly string[] Languages = { "Chinese", "English" };

    public bool HasQuit { get; private set; }

    // The object the pointer is over, kept between commands.
    private GameObject hovered;

    // Unity's persistentDataPath ends in the product's folder; the game relies on it (JsonManager.Init moves an old
    // "Lone Star" folder to "LONESTAR" and deletes the old one).
    public const string ProductFolder = "LONESTAR";

    /// <summary>
    /// Builds the scene with the main thread's context in place, just as commands run.
    /// </summary>
    public static GameHost Boot(string persistentDataPath = null) => OnMainThread(() => BuildScene(persistentDataPath));

    private static GameHost BuildScene(string persistentDataPath)
    {
        // A given path is used as it stands; without one, ProductFolder is appended to Unity's
        // path.
        Application.persistentDataPath = persistentDataPath ?? System.IO.Path.Combine(Application.persistentDataPath, ProductFolder);
        GameHost host = new GameHost();
        // Quitting from inside the game sets HasQuit, just as the quit command does.
        Application.quitting += () => host.HasQuit = true;

        GameObject camera = new GameObject("Main Camera");
        // The tag makes this Camera.main, which ScreenPoint falls back on.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographic = true;

        GameObject localization = new GameObject("LeanLocalization");
        foreach (string language in Languages)
        {
            // Children follow the order of Languages, so index 1 is "English".
            GameObject child = new GameObject(language);
            child.transform.SetParent(localization.transform);
            child.AddComponent<LeanLanguage>();
        }
        LeanLocalization lean = localization.AddComponent<LeanLocalization>();

        GameObject scene = new GameObject("Launcher");
        // Components added while the object is inactive do not wake, so Launcher's Awake and
        // OnEnable wait until the fields below are set.
        scene.SetActive(false);
        Launcher launcher = scene.AddComponent<Launcher>();
        launcher.volume = scene.AddComponent<Volume>();
        launcher.globalLight = scene.AddComponent<Light2D>();
        launcher.CSVTranslateEditorLoad = lean;
        // Launcher wakes here, with volume, globalLight and the localization already in place.
        scene.SetActive(true);
        // One frame runs here, so the first command meets a started scene.
        Engine.Step();
        return host;
    }

    // Runs one command line and returns what it prints (the game's own log goes to the console as it happens).
    public string Run(string line) => OnMainThread(() => Execute(Split(line)));

    // Everything the host does runs as on Unity's main thread: what an await in the game continues with runs in a frame.
    private static T OnMainThread<T>(Func<T> work)
    {
        // The caller's context is put back afterwards, so only the work done here posts its
        // continuations to the main thread.
        SynchronizationContext outside = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(Engine.MainThreadContext);
        try
        {
            return work();
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(outside);
        }
    }

    private string Execute(List<string> words)
    {
        // A blank line, or one starting with "#", is a comment and prints nothing.
        if (words.Count == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        // The arguments are rejoined with single spaces after Split has removed the quotes: `click
        // "Start Button"` gives "Start Button".
        string rest = words.Count > 1 ? string.Join(" ", words.Skip(1)) : "";
        switch (words[0])
        {
            case "wait":
                // Invariant culture, so "0.5" reads the same under any system locale; text that is
                // not a number throws out of Run.
                Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                return "";
            case "click":
                return Click(rest);
            case "drag":
                // Exactly two paths are needed; a path containing spaces must be quoted so that
                // Split keeps it as one word.
                return words.Count == 3 ? Drag(words[1], words[2]) : "usage: drag FROM TO (quote paths with spaces)";
            case "type":
                return words.Count >= 3 ? Type(words[1], string.Join(" ", words.Skip(2))) : "usage: type PATH TEXT";
            case "key":
                // A frame runs after the key so the game reads it.
                InputSystem.Trigger(rest);
                Engine.Step();
                return "";
            case "screen":
                return Screen(rest);
            case "quit":
                // Only the flag is set; nothing in the scene is torn down.
                HasQuit = true;
                return "";
        }
        return "unknown command: " + words[0];
    }

    // Frames of that many seconds. The game also awaits real time (Task.Delay): while it does, a frame does not run
    // ahead of the real clock, so what it awaits during these seconds completes within them, as in a player.
    private void Wait(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Whole frames, rounded up, less a small margin so rounding in the division does not add a
        // frame. With a 0.02 s frame, 1 s gives 50 frames and 0.01 s gives 1; zero or less gives
        // none.
        int frames = (int)Math.Ceiling(seconds / Time.unscaledDeltaTime - 1e-3);
        for (int n = 0; n < frames; n++)
        {
            // Frame n waits for n frame lengths of real time, but only while the game awaits a
            // delay; otherwise frames run back to back.
            while (clock.Elapsed.TotalSeconds < n * Time.unscaledDeltaTime && AwaitsRealTime())
            {
                Thread.Sleep(1);
            }
            Engine.Step();
        }
    }

    // The runtime's timer queues, where each Task.Delay keeps its timer.
    private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
    /// <summary>
    /// These are private members of the runtime's timer implementation, looked up by name. They
    /// must exist in the runtime this runs on, or the first use of GameHost fails.
    /// </summary>
    private static readonly Type TimerQueue = typeof(Timer).Assembly.GetType("System.Threading.TimerQueue");
    private static readonly Type QueueTimer = typeof(Timer).Assembly.GetType("System.Threading.TimerQueueTimer");
    private static readonly Array TimerQueues = (Array)TimerQueue.GetProperty("Instances", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
    private static readonly PropertyInfo QueueLock = TimerQueue.GetProperty("SharedLock", Private);
    private static readonly FieldInfo[] QueueLists = { TimerQueue.GetField("_shortTimers", Private), TimerQueue.GetField("_longTimers", Private) };
    private static readonly FieldInfo NextTimer = QueueTimer.GetField("_next", Private), TimerState = QueueTimer.GetField("_state", Private);
    private static readonly FieldInfo Continuation = typeof(Task).GetField("m_continuationObject", Private);

    // Whether a Task.Delay that the game awaits on the main thread is running: a timer whose delay task continues on the
    // main thread's context (other timers of the process do not count).
    private static bool AwaitsRealTime()
    {
        foreach (object queue in TimerQueues)
        {
            // Each queue's own lock is held while its linked lists are walked, so timers are not
            // added or removed mid-walk.
            using (((Lock)QueueLock.GetValue(queue)).EnterScope())
            {
                foreach (FieldInfo list in QueueLists)
                {
                    for (object timer = list.GetValue(queue); timer != null; timer = NextTimer.GetValue(timer))
                    {
                        // For a Task.Delay, the timer's state is the delay task, and that task's
                        // continuation object is whatever awaits it.
                        if (TimerState.GetValue(timer) is Task delay && ContinuesOnMainThread(Continuation.GetValue(delay)))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    private static bool ContinuesOnMainThread(object continuation)
    {
        // A task holds one continuation, or a list of them once several await it; null yields a
        // single null item, which is skipped below.
        foreach (object item in continuation is System.Collections.IList list ? list : new[] { continuation })
        {
            // Only continuations that captured a SynchronizationContext have this field; any other
            // continuation counts as not being on the main thread.
            FieldInfo context = item?.GetType().GetField("m_syncContext", Private);
            if (context != null && context.GetValue(item) == Engine.MainThreadContext)
            {
                return true;
            }
        }
        return false;
    }

    private string Click(string path)
    {
        GameObject target = Find<Selectable>(path);
        if (target == null)
        {
            return "no '" + path + "' on screen";
        }
        // The pointer never reaches an object inside a CanvasGroup that does not block raycasts.
        if (!ReachesPointer(target))
        {
            return "'" + path + "' cannot be reached (a CanvasGroup blocks it)";
        }
        // This is read before the events, which are sent either way; the result only reports that
        // the target was not interactable.
        bool interactable = target.GetComponent<Selectable>().IsInteractable();
        PointerEventData e = Pointer(target);
        Hover(e, target);
        Press(e, target);
        // The button is released before pointer-up, so handlers that read the mouse see it up.
        Mouse.current.leftButton.SetPressed(false);
        ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
        // A click is sent only when press and release reach the same click handler, as in Unity's
        // event system.
        if (e.eligibleForClick && e.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(target))
        {
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
        }
        // The event is left with no press, so nothing later treats it as still held.
        e.pointerPress = null;
        e.eligibleForClick = false;
        Engine.Step();
        return interactable ? "" : "'" + path + "' is not interactable";
    }

    private string Drag(string from, string to)
    {
        // Any active object can be dragged, not only a Selectable.
        GameObject source = Find<Transform>(from);
        if (source == null)
        {
            return "no '" + from + "' on screen";
        }
        PointerEventData e = Pointer(source);
        Hover(e, source);
        Press(e, source);
        e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(source);
        // When the drag goes to a different object than the press, the pressed one is released now
        // and gets no click.
        if (e.pointerPress != e.pointerDrag)
        {
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            e.pointerPress = null;
            e.eligibleForClick = false;
        }
        ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
        e.dragging = true;
        // The target is looked up once the drag has begun (drop zones may show only then), and the hand takes a
        // few frames to carry the pointer there, as a drag under Unity's pointer does.
        GameObject target = Find<Transform>(to);
        bool found = target != null;
        if (found)
        {
            e.position = ScreenPoint(target);
            Mouse.current.SetPosition(e.position);
        }
        ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
        if (found)
        {
            Hover(e, target);
        }
        Engine.Run(0.2f);
        Mouse.current.leftButton.SetPressed(false);
        // pointerPress is already null here when the press was handed over to the drag.
        ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
        if (found)
        {
            // The drop goes to the nearest drop handler at or above the target.
            ExecuteEvents.ExecuteHierarchy(target, e, ExecuteEvents.dropHandler);
        }
        ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
        e.dragging = false;
        e.pointerDrag = e.pointerPress = null;
        Engine.Step();
        // When the target is missing, the drag still begins and ends, only without a drop.
        return found ? "" : "no '" + to + "' on screen";
    }

    // Text into an input field; a dropdown takes an option's text or index, a slider a number.
    private string Type(string path, string text)
    {
        GameObject target = Find<Selectable>(path);
        TMP_InputField input = target == null ? null : target.GetComponent<TMP_InputField>();
        TMP_Dropdown dropdown = target == null ? null : target.GetComponent<TMP_Dropdown>();
        Slider slider = target == null ? null : target.GetComponent<Slider>();
        // An input field is tried first, then a dropdown, then a slider.
        if (input != null)
        {
            input.text = text;
        }
        else if (dropdown != null)
        {
            // Option text wins. The text is read as an index only when no option has that text, so
            // "2" picks option 2 unless some option is named "2".
            int index = dropdown.options.FindIndex(o => o.text == text);
            if (index < 0 && !int.TryParse(text, out index))
            {
                return "no option '" + text + "' in '" + path + "'";
            }
            dropdown.value = index;
        }
        else if (slider != null)
        {
            // Invariant culture, as in wait; Unity's Slider keeps the value within its range.
            slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            return "no input field, dropdown or slider '" + path + "' on screen";
        }
        Engine.Step();
        return "";
    }

    // The one pointer: it moves onto the target's screen point.
    private static PointerEventData Pointer(GameObject target)
    {
        PointerEventData e = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        e.position = ScreenPoint(target);
        Mouse.current.SetPosition(e.position);
        return e;
    }

    // A canvas is drawn through its root canvas's camera; a world-space canvas (no camera) or a world object through the main camera.
    private static Vector2 ScreenPoint(GameObject target)
    {
        Canvas root = null;
        // The loop runs to the top, so the canvas kept is the outermost one.
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            root = t.GetComponent<Canvas>() ?? root;
        }
        Camera camera = root?.worldCamera ?? Camera.main;
        // With no camera at all, the object's position is taken as the screen point.
        return camera != null ? (Vector2)camera.WorldToScreenPoint(target.transform.position) : (Vector2)target.transform.position;
    }

    // The pointer leaves the chain of the object it was over (up to the common parent) and enters the target's.
    private void Hover(PointerEventData e, GameObject target)
    {
        Transform common = target.transform;
        // IsChildOf counts an object as its own child, so hovering the same target again stops at
        // the target itself and sends no events. With nothing hovered, common ends null and the
        // target's whole chain is entered.
        while (common != null && (hovered == null || !hovered.transform.IsChildOf(common)))
        {
            common = common.parent;
        }
        // Example: hovered A/B/C and target A/B/D give common A/B; C gets exit and D gets enter.
        for (Transform t = hovered != null ? hovered.transform : null; t != null && t != common; t = t.parent)
        {
            ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerExitHandler);
        }
        for (Transform t = target.transform; t != null && t != common; t = t.parent)
        {
            ExecuteEvents.Execute(t.gameObject, e, ExecuteEvents.pointerEnterHandler);
        }
        // Kept so the next command knows which chain to exit.
        e.pointerEnter = hovered = target;
    }

    private static void Press(PointerEventData e, GameObject target)
    {
        EventSystem es = EventSystem.current;
        Mouse.current.leftButton.SetPressed(true);
        e.pressPosition = e.position;
        e.eligibleForClick = true;
        // Pressing anything but the current selection clears the selection first, as Unity's event
        // system does.
        if (ExecuteEvents.GetEventHandler<ISelectHandler>(target) != es.currentSelectedGameObject)
        {
            es.SetSelectedGameObject(null, e);
        }
        // With no pointer-down handler, the click handler still counts as pressed, so the click
        // goes through.
        e.pointerPress = ExecuteEvents.ExecuteHierarchy(target, e, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
        Engine.Step();
    }

    private static bool ReachesPointer(GameObject target)
    {
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.blocksRaycasts)
            {
                return false;
            }
        }
        return true;
    }

    // The topmost active object (drawn last) whose name or path ends with the given path and that has a T;
    // "path[N]" takes the N-th such object (from 0, in hierarchy order) instead, for objects of the same name.
    private static GameObject Find<T>(string path) where T : Component
    {
        // Names are compared without "(Clone)", so it is dropped from the query too.
        path = path.Replace("(Clone)", "");
        int index = -1;
        // The bracket must follow some text, so "[2]" alone is taken as a name. A non-number
        // inside the brackets throws.
        if (path.EndsWith("]") && path.LastIndexOf('[') > 0)
        {
            index = int.Parse(path.Substring(path.LastIndexOf('[') + 1).TrimEnd(']'));
            path = path.Substring(0, path.LastIndexOf('['));
        }
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in Engine.RootObjects)
        {
            Walk(root.transform, "", (t, full) =>
            {
                // A suffix matches only at a "/" boundary: "OK" finds "Panel/OK" but not
                // "Panel/NotOK".
                if ((full == path || full.EndsWith("/" + path)) && t.GetComponent<T>() != null)
                {
                    found.Add(t.gameObject);
                }
            });
        }
        // Objects are gathered in hierarchy order, so the last one found is the one drawn last. An
        // index out of range gives null.
        return index < 0 ? found.LastOrDefault() : found.ElementAtOrDefault(index);
    }

    // A path names objects as their prefabs do: an instance's "(Clone)" suffix is left out.
    private static string Name(Transform t) => t.name.EndsWith("(Clone)") ? t.name.Substring(0, t.name.Length - 7) : t.name;

    private static void Walk(Transform t, string parentPath, Action<Transform, string> visit)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        string full = parentPath.Length == 0 ? Name(t) : parentPath + "/" + Name(t);
        visit(t, full);
        for (int i = 0; i < t.childCount; i++)
        {
            Walk(t.GetChild(i), full, visit);
        }
    }

    // The active UI: panels, buttons (with their state) and texts, indented by nesting.
    private static string Screen(string path)
    {
        path = path.Replace("(Clone)", "");
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Engine.RootObjects)
        {
            if (root.activeSelf)
            {
                // With no path, every active root is dumped from its top.
                Dump(root.transform, "", 0, path.Length == 0, path, sb);
            }
        }
        // The named object always prints a line, so an empty result means nothing matched.
        if (path.Length > 0 && sb.Length == 0)
        {
            return "no '" + path + "' on screen";
        }
        return sb.ToString().TrimEnd('\n');
    }

    // Everything under the object the path names (or all, with no path); the named object shows even without content.
    private static void Dump(Transform t, string parentPath, int depth, bool inside, string path, StringBuilder sb)
    {
        string full = parentPath.Length == 0 ? Name(t) : parentPath + "/" + Name(t);
        // Once inside, names are no longer checked, so a nested object with the same name is not
        // taken as a second match.
        bool named = !inside && (full == path || full.EndsWith("/" + path));
        inside |= named;
        // Objects with nothing to describe print no line, and their children keep the same indent.
        string line = inside ? Describe(t.gameObject) ?? (named ? t.name : null) : null;
        if (line != null)
        {
            sb.Append(new string(' ', depth * 2)).Append(line).Append('\n');
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                Dump(child, full, line != null ? depth + 1 : depth, inside, path, sb);
            }
        }
    }

    private static string Describe(GameObject go)
    {
        List<string> parts = new List<string>();
        if (go.GetComponent<BasePanel>() != null)
        {
            parts.Add("[" + go.GetComponent<BasePanel>().GetType().Name + "]");
        }
        Selectable selectable = go.GetComponent<Selectable>();
        if (selectable != null)
        {
            string kind = selectable is Toggle toggle ? "toggle " + (toggle.isOn ? "on" : "off")
                : selectable is Slider slider ? "slider " + slider.value
                : selectable is TMP_InputField input ? "input \"" + input.text + "\""
                : selectable is TMP_Dropdown dropdown ? "dropdown " + dropdown.value
                : "button";
            parts.Add("(" + kind + (selectable.IsInteractable() ? "" : ", disabled") + ")");
        }
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        Text text = go.GetComponent<Text>();
        string shown = tmp != null ? tmp.text : text != null ? text.text : null;
        if (!string.IsNullOrEmpty(shown))
        {
            // Newlines are escaped so that each object stays on one line.
            parts.Add("\"" + shown.Replace("\n", "\\n") + "\"");
        }
        return parts.Count == 0 ? null : go.name + " " + string.Join(" ", parts);
    }

    private static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line.Trim())
        {
            // A quote toggles quoting and starts a word even if nothing follows, so "" gives an
            // empty word. Quotes may sit mid-word: a"b c" gives "ab c".
            if (c == '"')
            {
                quoted = !quoted;
                word ??= new StringBuilder();
            }
            else if (c == ' ' && !quoted)
            {
                // Only spaces separate words, and a run of spaces gives no empty words.
                if (word != null)
                {
                    words.Add(word.ToString());
                }
                word = null;
            }
            else
            {
                (word ??= new StringBuilder()).Append(c);
            }
        }
        // An unclosed quote runs to the end of the line.
        if (word != null)
        {
            words.Add(word.ToString());
        }
        return words;
    }
}
