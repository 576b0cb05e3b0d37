// What a user would see and hear: visible texts and clickables, playing sounds, scheduled
// notifications and open dialogs, read through the ordinary engine API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Visible
{
    class Entry
    {
        public GameObject go;
        public string path;
        public string label;
        public bool clickable;
        public bool draggable;
        public int depth;
    }

    static readonly Regex Tags = new Regex("</?(color|b|i|size|material|quad)(=[^>]*)?>");

    public static void Print()
    {
        var lines = new List<string> { "--- screen" };
        foreach (Entry e in Entries())
            lines.Add(new string(' ', 2 * e.depth) + (e.clickable || e.draggable ? "[" + e.go.name + "]" + (e.label.Length > 0 ? " " : "") : "") + e.label);
        List<string> sounds = Sounds();
        if (sounds.Count > 0) lines.Add("sounds: " + string.Join(", ", sounds));
        foreach (string n in Device.Notifications()) lines.Add("notification: " + n);
        foreach (string d in Device.Dialogs()) lines.Add("dialog: " + d);
        lines.Add("---");
        Console.WriteLine(string.Join("\n", lines));
    }

    // The first visible clickable (or draggable) whose name, path or shown text is the target; an
    // exact match wins over a partial one.
    public static GameObject FindClickable(string target, bool drag = false)
    {
        var candidates = Entries().Where(e => drag ? e.draggable : e.clickable).ToList();
        foreach (Entry e in candidates)
            if (Eq(e.go.name, target) || Eq(e.path, target) || Eq(e.label, target)) return e.go;
        foreach (Entry e in candidates)
            if (Has(e.go.name, target) || Has(e.path, target) || Has(e.label, target)) return e.go;
        return null;
    }

    static bool Eq(string a, string b) { return string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase); }
    static bool Has(string a, string b) { return a.IndexOf(b.Trim(), StringComparison.OrdinalIgnoreCase) >= 0; }

    static List<Entry> Entries()
    {
        var list = new List<Entry>();
        var consumed = new HashSet<GameObject>();
        List<Transform> roots = EngineLoop.RootObjects.Select(r => r.transform).ToList();
        // A root that covers the whole screen (the loading screen) is drawn over all others.
        Transform cover = roots.LastOrDefault(r => Covers(r.gameObject));
        foreach (Transform root in roots)
            if (cover == null || root == cover)
                Walk(root, 0, root.gameObject.name, 0, list, consumed);
        return list;
    }

    // An opaque image stretched over its parent: siblings before it are hidden behind it.
    static bool Covers(GameObject go)
    {
        if (!go.activeSelf) return false;
        var rt = go.transform as RectTransform;
        var img = go.GetComponent<Image>();
        var group = go.GetComponent<CanvasGroup>();
        if (rt == null || img == null || !img.enabled) return false;
        float alpha = img.color.a * (group != null ? group.alpha : 1);
        return alpha >= 0.99f && rt.anchorMin == Vector2.zero && rt.anchorMax == Vector2.one;
    }

    // x is the horizontal offset from the screen's centre, summed over the anchored positions.
    static void Walk(Transform t, int depth, string path, float x, List<Entry> list, HashSet<GameObject> consumed)
    {
        GameObject go = t.gameObject;
        if (go == null || !go.activeSelf) return;
        var group = go.GetComponent<CanvasGroup>();
        if (group != null && group.alpha < 0.01f) return;
        if (t.localScale.x < 0.01f || t.localScale.y < 0.01f) return;
        if (t is RectTransform rt) x += rt.anchoredPosition.x;
        if (Mathf.Abs(x) >= UnityEngine.Screen.width * 0.75f) return;

        bool clickable = Has<IPointerClickHandler>(go) || Has<IPointerDownHandler>(go);
        bool draggable = Has<IBeginDragHandler>(go) || Has<IDragHandler>(go);
        if ((clickable || draggable) && !GraphicShown(go)) clickable = draggable = false;
        string text = consumed.Contains(go) ? null : TextOf(go);

        Entry entry = null;
        if (clickable || draggable)
        {
            string label = text ?? (clickable ? string.Join(" ", ChildTexts(t, consumed)) : "");
            entry = new Entry { go = go, path = path, label = label, clickable = clickable, draggable = draggable, depth = depth };
        }
        else if (text != null)
            entry = new Entry { go = go, path = path, label = text, depth = depth };
        if (entry != null) list.Add(entry);

        int childDepth = entry != null ? depth + 1 : depth;
        int first = 0;
        for (int i = 0; i < t.childCount; i++)
            if (Covers(t.GetChild(i).gameObject)) first = i;
        for (int i = first; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            Walk(c, childDepth, path + "/" + c.gameObject.name, x, list, consumed);
        }
    }

    static bool Has<T>(GameObject go) where T : class
    {
        foreach (Component c in go.GetComponents<Component>())
            if (c is T && (!(c is Behaviour b) || b.enabled)) return true;
        return false;
    }

    static bool GraphicShown(GameObject go)
    {
        var g = go.GetComponent<Graphic>();
        return g == null || (g.enabled && g.color.a > 0.01f);
    }

    // The object's own shown text (or the name of the picture it shows), or null.
    static string TextOf(GameObject go)
    {
        var img = go.GetComponent<Image>();
        if (img != null && img.enabled && img.sprite != null && img.color.a > 0.01f) return "<" + img.sprite.name + ">";
        var t = go.GetComponent<Text>();
        if (t == null || !t.enabled || t.color.a <= 0.01f || string.IsNullOrEmpty(t.text)) return null;
        string s = Tags.Replace(t.text, "").Replace("\r", "").Replace("\n", " / ").Trim();
        return s.Length == 0 ? null : s;
    }

    // Shown texts below a clickable (not below another clickable), taken as its label.
    static IEnumerable<string> ChildTexts(Transform t, HashSet<GameObject> consumed)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject c = t.GetChild(i).gameObject;
            if (!c.activeSelf) continue;
            var group = c.GetComponent<CanvasGroup>();
            if (group != null && group.alpha < 0.01f) continue;
            if (Has<IPointerClickHandler>(c) || Has<IPointerDownHandler>(c)) continue;
            string s = TextOf(c);
            if (s != null)
            {
                consumed.Add(c);
                yield return s;
            }
            foreach (string sub in ChildTexts(c.transform, consumed)) yield return sub;
        }
    }

    // A source playing one-shots has no clip; the sound manager names the source after it: "X (clip)".
    static string OneShotName(string objectName)
    {
        int open = objectName.LastIndexOf('('), close = objectName.LastIndexOf(')');
        return open >= 0 && close > open ? objectName.Substring(open + 1, close - open - 1) : objectName;
    }

    // Playing, unmuted sources that the mixer lets through, by clip name.
    static List<string> Sounds()
    {
        var names = new SortedSet<string>(StringComparer.Ordinal);
        foreach (GameObject root in EngineLoop.RootObjects.ToList())
        {
            foreach (AudioSource s in root.GetComponentsInChildren<AudioSource>())
            {
                if (!s.isActiveAndEnabled || !s.isPlaying || s.mute || s.volume <= 0.01f) continue;
                if (!Mixer.Audible(s)) continue;
                names.Add(s.clip != null ? s.clip.name : OneShotName(s.gameObject.name));
            }
        }
        return names.ToList();
    }
}
