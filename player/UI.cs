// Scene-building helpers for the player: plain objects, texts, buttons, toggles and blank art, as a
// scene's inspector would set them up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class UI {
    // Objects whose showing and hiding the player reports ("shown: PATH" / "hidden: PATH").
    public static readonly List<GameObject> Screens = new List<GameObject>();

    public static GameObject Obj(string name, Transform parent, bool active = true) {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static GameObject Screen(string name, Transform parent, bool active = true) {
        GameObject go = Obj(name, parent, active);
        Screens.Add(go);
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "") {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent) {
        Image image = Obj(name, parent).AddComponent<Image>();
        image.sprite = Blank(name);
        return image;
    }

    // A button with a "Text" child holding its label (when given).
    public static Button Button(string name, Transform parent, UnityAction onClick, string label = null) {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        if (label != null)
            Text("Text", go.transform, label);
        return button;
    }

    public static Toggle Toggle(string name, Transform parent, bool isOn, UnityAction<bool> onChanged, ToggleGroup group = null) {
        GameObject go = Obj(name, parent);
        Toggle toggle = go.AddComponent<Toggle>();
        toggle.group = group;
        toggle.isOn = isOn;
        if (onChanged != null)
            toggle.onValueChanged.AddListener(onChanged);
        return toggle;
    }

    // Placeholder art: a blank texture and a sprite covering it.
    public static Sprite Blank(string name, int width = 64, int height = 64) {
        Texture2D texture = new Texture2D(width, height);
        texture.name = name;
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
