// The typed commands: what a user's finger, keys and tilt, the editor's context menu and native
// code's UnitySendMessage did. Run between frames, in order; wait and swipe hold the later ones.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

class Commands
{
    float waitLeft;
    readonly Queue<Action> perFrame = new Queue<Action>();

    public bool Quit { get; private set; }
    public bool Ready { get { return !Quit && waitLeft <= 0 && perFrame.Count == 0; } }

    // Runs before each frame: counts down a wait, plays the next step of a gesture.
    public void BeforeFrame(float dt)
    {
        if (perFrame.Count > 0) perFrame.Dequeue()();
        else if (waitLeft > 0) waitLeft -= dt;
    }

    public void Run(string line)
    {
        List<string> w = Split(line);
        if (w.Count == 0) return;
        string rest = Rest(line, 1);
        try
        {
            switch (w[0].ToLowerInvariant())
            {
                case "screen": Visible.Print(); break;
                case "click": Click(rest); break;
                case "drag": Drag(string.Join(" ", w.GetRange(1, w.Count - 3)), F(w[w.Count - 2]), F(w[w.Count - 1])); break;
                case "swipe": Swipe(F(w[1]), F(w[2])); break;
                case "key": Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "tilt": Input.gyro.gravity = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
                case "menu": Menu(w[1], string.Join(" ", w.GetRange(2, w.Count - 2))); break;
                case "message": Message(w[1], w[2], Rest(line, 3)); break;
                case "wait": waitLeft = F(w[1]); break;
                case "pause": EngineLoop.SendApplicationPause(true); break;
                case "resume": EngineLoop.SendApplicationPause(false); break;
                case "quit":
                    EngineLoop.SendApplicationQuit();
                    Quit = true;
                    break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("failed: " + line);
            Console.Error.WriteLine(e);
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // Words, with "double quotes" keeping spaces.
    static List<string> Split(string line)
    {
        var words = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i])) { i++; continue; }
            if (line[i] == '"')
            {
                int end = line.IndexOf('"', i + 1);
                if (end < 0) end = line.Length;
                words.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
                continue;
            }
            int start = i;
            while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
            words.Add(line.Substring(start, i - start));
        }
        return words;
    }

    // The raw text after the first n words.
    static string Rest(string line, int n)
    {
        int i = 0;
        for (int k = 0; k < n; k++)
        {
            while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
            while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
        }
        return line.Substring(i).Trim().Trim('"');
    }

    static PointerEventData Pointer(Vector2 position)
    {
        var p = new PointerEventData(EventSystem.current);
        p.position = position;
        return p;
    }

    static Vector2 Center { get { return new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f); } }

    // A tap on the target: the finger's touch (began, ended) at its centre is seen by whatever reads
    // Input.touches, and the event system's pointer events reach its handlers, the click as the
    // finger lifts.
    void Click(string target)
    {
        GameObject go = Visible.FindClickable(target);
        if (go == null) { Console.WriteLine("no target: " + target); return; }
        Vector2 at = CentreOf(go);
        var p = Pointer(at);
        perFrame.Enqueue(() =>
        {
            Touch(TouchPhase.Began, at, Vector2.zero);
            ExecuteEvents.Execute(go, p, ExecuteEvents.pointerDownHandler);
        });
        perFrame.Enqueue(() => Touch(TouchPhase.Ended, at, Vector2.zero));
        perFrame.Enqueue(() =>
        {
            Input.SimulateTouches(null);
            if (go == null) return;
            ExecuteEvents.Execute(go, p, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(go, p, ExecuteEvents.pointerClickHandler);
        });
    }

    static Vector2 CentreOf(GameObject go)
    {
        if (!(go.transform is RectTransform rt)) return Center;
        var corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        return new Vector2((corners[0].x + corners[2].x) / 2f, (corners[0].y + corners[2].y) / 2f);
    }

    static void Drag(string target, float dx, float dy)
    {
        GameObject go = Visible.FindClickable(target, true);
        if (go == null) { Console.WriteLine("no target: " + target); return; }
        Vector2 start = CentreOf(go);
        var p = Pointer(start);
        ExecuteEvents.Execute(go, p, ExecuteEvents.beginDragHandler);
        p.delta = new Vector2(dx, dy);
        p.position = start + p.delta;
        ExecuteEvents.Execute(go, p, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(go, p, ExecuteEvents.endDragHandler);
    }

    // One finger moved by (dx, dy) across the middle of the screen over a few frames.
    void Swipe(float dx, float dy)
    {
        const int steps = 6;
        Vector2 start = Center - new Vector2(dx, dy) / 2f;
        Vector2 last = start;
        perFrame.Enqueue(() => Touch(TouchPhase.Began, start, Vector2.zero));
        for (int i = 1; i <= steps; i++)
        {
            Vector2 pos = start + new Vector2(dx, dy) * i / steps;
            Vector2 from = start + new Vector2(dx, dy) * (i - 1) / steps;
            perFrame.Enqueue(() => Touch(TouchPhase.Moved, pos, pos - from));
        }
        Vector2 end = start + new Vector2(dx, dy);
        perFrame.Enqueue(() => Touch(TouchPhase.Ended, end, Vector2.zero));
        perFrame.Enqueue(() => Input.SimulateTouches(null));
    }

    static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        var t = new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = delta, tapCount = 1 };
        Input.SimulateTouches(new[] { t });
    }

    static IEnumerable<GameObject> AllObjects()
    {
        var stack = new Stack<Transform>();
        var roots = new List<GameObject>(EngineLoop.RootObjects);
        for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
        }
    }

    static GameObject Named(string name)
    {
        foreach (GameObject go in AllObjects())
            if (go.name == name) return go;
        foreach (GameObject go in AllObjects())
            if (string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase)) return go;
        return null;
    }

    // As the inspector's context menu: the [ContextMenu(item)] method of a component of the object.
    static void Menu(string objectName, string item)
    {
        GameObject go = Named(objectName);
        if (go == null) { Console.WriteLine("no object: " + objectName); return; }
        foreach (Component c in go.GetComponents<Component>())
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var attr = m.GetCustomAttribute<ContextMenu>();
                    if (attr != null && string.Equals(attr.menuItem, item, StringComparison.OrdinalIgnoreCase))
                    {
                        m.Invoke(c, null);
                        return;
                    }
                }
            }
        }
        Console.WriteLine("no menu item: " + item);
    }

    // As UnitySendMessage: method(text) on the components of the active object with that name.
    static void Message(string objectName, string method, string text)
    {
        GameObject go = GameObject.Find(objectName);
        if (go == null) { Console.WriteLine("no object: " + objectName); return; }
        bool found = false;
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            if (m == null) continue;
            m.Invoke(c, new object[] { text });
            found = true;
        }
        if (!found) Console.WriteLine("no method: " + method);
    }
}
