// The player's session: registers the scenes, runs commands as input and frames, and reports what
// changed on the screen after each one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using StubEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnitySampleAssets.CrossPlatformInput;

public class Session {
    /// <summary>
    /// Both snapshots compare keys by reference. This keeps Unity's overloaded equality from
    /// merging entries, such as two destroyed objects that both compare equal to null.
    /// </summary>
    Dictionary<Text, string> texts = new Dictionary<Text, string>(ReferenceEqualityComparer.Instance);
    Dictionary<GameObject, bool> screens = new Dictionary<GameObject, bool>(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// levelName starts as null, so the first Diff always reports the loaded scene.
    /// </summary>
    string levelName;
    /// <summary>
    /// lines holds the current Run's own messages. A new list replaces it on each Run.
    /// </summary>
    List<string> lines;

    public List<string> StartLines { get; private set; }

    public static Session Start(string prefsFile) {
        // Screens from an earlier session are dropped before the scenes register their own.
        UI.Screens.Clear();
        // A start is a new process: the game's static values and instances go back to their defaults.
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly && (field.FieldType.IsValueType || field.FieldType == typeof(string)
                        || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType)))
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        // The engine is reset only after the static fields are cleared. A null prefsFile, which
        // comes from an unset variable, is passed through unchanged.
        Engine.Reset(prefsFile);
        // These names are the ones Application.LoadLevel uses and the ones the level objects in
        // the menu carry.
        Engine.RegisterScene("MainMenu", MainMenuScene.Build);
        Engine.RegisterScene("Level01", LevelScene.BuildLevel01);
        Engine.RegisterScene("Level02", LevelScene.BuildLevel02);
        Session session = new Session();
        // The screen and text snapshots start empty, so the start report lists every active screen
        // and every visible non-empty text.
        session.StartLines = session.Run(() => {
            Application.LoadLevel("MainMenu");
            Engine.Step();
        });
        return session;
    }

    public List<string> Do(string command) {
        // The command splits once at the first space. "axis Horizontal 0.5", for example, gives
        // the verb "axis" and the argument "Horizontal 0.5". An empty command gives the verb "",
        // which is reported as unknown.
        string[] parts = command.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = parts.Length > 0 ? parts[0] : "";
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        return Run(() => {
            switch (verb) {
                // An input that fails has already added its message to lines, and no frame runs
                // after it.
                case "click": if (Click(arg)) Step(); break;
                case "press": if (Pointer(arg, true)) Step(); break;
                case "release": if (Pointer(arg, false)) Step(); break;
                case "axis": if (Axis(arg)) Step(); break;
                // Only "key escape" is accepted. Any other key name is reported as an unknown
                // command.
                case "key":
                    if (arg != "escape") {
                        lines.Add("unknown command");
                        return;
                    }
                    Engine.PressKey(KeyCode.Escape);
                    Step();
                    break;
                case "wait":
                    float seconds;
                    // Parsing uses the invariant culture, so "0.5" works on any locale and "0,5"
                    // is rejected as a bad number.
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
                        lines.Add("bad number: " + arg);
                        return;
                    }
                    Engine.Run(seconds);
                    break;
                default: lines.Add("unknown command"); break;
            }
        });
    }

    // One frame, and one more when it loaded a level, so that the new scene's first frame shows.
    static void Step() {
        // Engine.Loads is used as a counter. A change after the step means that frame loaded a
        // level.
        int loads = Engine.Loads;
        Engine.Step();
        if (Engine.Loads != loads)
            Engine.Step();
    }

    // "PATH#N" picks the N-th of the active siblings that PATH matches, such as the garage's item
    // buttons, which are all named "...(Clone)".
    static GameObject Find(string path) {
        // Only the last '#' counts. If the text after it is not an integer, the whole string, '#'
        // included, is passed to GameObject.Find.
        int hash = path.LastIndexOf('#');
        int n;
        if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out n))
            return GameObject.Find(path);
        GameObject first = GameObject.Find(path.Substring(0, hash));
        if (first == null)
            return null;
        // For "A/B#2", the first object found for A/B supplies the name and the parent. The second
        // active sibling with that name, in child order, is returned. An n of 0 or less never
        // reaches 0, so the result is null.
        foreach (Transform sibling in first.transform.parent)
            if (sibling.name == first.name && sibling.gameObject.activeInHierarchy && --n == 0)
                return sibling.gameObject;
        return null;
    }

    // Runs an action, then returns the stand-ins' lines printed meanwhile, the player's own lines
    // and the screen's changes.
    List<string> Run(Action action) {
        lines = new List<string>();
        // The current count is remembered so that only lines printed during this action are
        // returned.
        int printed = Engine.Printed.Count;
        try {
            action();
        } catch (Exception e) {
            lines.Add("error: " + e.GetType().Name + ": " + e.Message);
        }
        List<string> result = new List<string>();
        for (int i = printed; i < Engine.Printed.Count; i++)
            result.Add(Engine.Printed[i]);
        // The order is fixed: lines printed meanwhile come first, then this session's messages,
        // then the scene, screen and text changes.
        result.AddRange(lines);
        Diff(result);
        return result;
    }

    // Each input returns whether it was done, so that a frame runs after it.
    bool Click(string path) {
        GameObject go = Find(path);
        if (go == null) {
            lines.Add("no such object: " + path);
            return false;
        }
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        // A button wins over a toggle on the same object. A toggle is flipped, not set, and a
        // non-interactable control counts as not clickable.
        if (button != null && button.interactable)
            button.onClick.Invoke();
        else if (toggle != null && toggle.interactable)
            toggle.isOn = !toggle.isOn;
        else {
            lines.Add("not clickable: " + path);
            return false;
        }
        return true;
    }

    bool Pointer(string path, bool down) {
        GameObject go = Find(path);
        if (go == null) {
            lines.Add("no such object: " + path);
            return false;
        }
        bool handled = false;
        // Every behaviour on the object that implements the matching handler is called, each with
        // null event data.
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>()) {
            if (down && behaviour is IPointerDownHandler) {
                ((IPointerDownHandler)behaviour).OnPointerDown(null);
                handled = true;
            } else if (!down && behaviour is IPointerUpHandler) {
                ((IPointerUpHandler)behaviour).OnPointerUp(null);
                handled = true;
            }
        }
        if (!handled)
            lines.Add("not clickable: " + path);
        return handled;
    }

    bool Axis(string arg) {
        string[] parts = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float value;
        // Exactly two words are needed, for example "Horizontal -1". A missing or unparsable value
        // prints the usage line.
        if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
            lines.Add("usage: axis NAME VALUE");
            return false;
        }
        CrossPlatformInputManager.SetAxis(parts[0], value);
        return true;
    }

    // Compares the screen with the last snapshot: the scene, the marked screens, then the texts.
    void Diff(List<string> result) {
        if (Application.loadedLevelName != levelName) {
            levelName = Application.loadedLevelName;
            result.Add("scene: " + levelName);
        }

        // Unity's equality reports destroyed objects as null, so screens from an unloaded scene
        // drop out here.
        UI.Screens.RemoveAll(go => go == null);
        Dictionary<GameObject, bool> newScreens = new Dictionary<GameObject, bool>(ReferenceEqualityComparer.Instance);
        foreach (GameObject go in UI.Screens) {
            // A screen listed twice is reported only once.
            if (newScreens.ContainsKey(go))
                continue;
            bool active = go.activeInHierarchy;
            bool was;
            // An object never seen before reads as inactive, so a new active screen is reported as
            // shown and a new inactive one is not reported.
            screens.TryGetValue(go, out was);
            if (active != was)
                result.Add((active ? "shown: " : "hidden: ") + PathOf(go.transform));
            newScreens[go] = active;
        }
        screens = newScreens;

        Dictionary<Text, string> newTexts = new Dictionary<Text, string>(ReferenceEqualityComparer.Instance);
        foreach (GameObject root in Engine.Roots()) {
            // Inactive objects are included in the search and then skipped. A hidden text
            // therefore leaves the snapshot and is reported again when it reappears, even if its
            // value has not changed.
            foreach (Text text in root.GetComponentsInChildren<Text>(true)) {
                if (!text.gameObject.activeInHierarchy || !text.enabled)
                    continue;
                string value = text.text ?? "";
                string old;
                bool wasVisible = texts.TryGetValue(text, out old);
                // A text just made visible is reported only when it is non-empty. A text already
                // visible is reported only when its value changed.
                if (wasVisible ? old != value : value != "")
                    result.Add(PathOf(text.transform) + ": " + value.Replace("\r\n", " | ").Replace("\n", " | "));
                newTexts[text] = value;
            }
        }
        texts = newTexts;
    }

    /// <summary>
    /// The path is built from the root down, joined by "/", for example
    /// "MenuCanvas/MainMenuCanvasGroup/VehicleMenu".
    /// </summary>
    static string PathOf(Transform t) {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
            path = p.name + "/" + path;
        return path;
    }
}
