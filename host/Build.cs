// Helpers for building scenes in code: objects, UI elements, buttons wired to their handlers, and
// placeholder art (named blank sprites, clips with a length).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>A UI element: a RectTransform at (x, y) from its parent's centre, w by h pixels.</summary>
    public static GameObject Ui(string name, Transform parent, float x = 0f, float y = 0f, float w = 100f, float h = 60f, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        RectTransform rect = go.Add<RectTransform>();
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(w, h);
        return go;
    }

    /// <summary>A full-screen canvas centred on the screen, so its children's positions are pixels.</summary>
    public static GameObject Canvas(string name, bool active = true, Transform parent = null)
    {
        GameObject go = Ui(name, parent, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height, active);
        go.Add<Canvas>();
        return go;
    }

    public static Image Image(GameObject go, string sprite = null)
    {
        Image image = go.Add<Image>();
        image.sprite = sprite == null ? null : Sprite(sprite);
        return image;
    }

    public static Text Label(string name, Transform parent, string text = "", float x = 0f, float y = 0f)
    {
        Text label = Ui(name, parent, x, y, 300f, 40f).Add<Text>();
        label.text = text;
        label.raycastTarget = false;
        return label;
    }

    /// <summary>A button whose onClick calls each handler: a method name on target, or a method name
    /// with its argument.</summary>
    public static Button Button(string name, Transform parent, Object target, string method, object argument = null, float x = 0f, float y = 0f, bool active = true)
    {
        GameObject go = Ui(name, parent, x, y, 100f, 60f, active);
        Image(go, name);
        Button button = go.Add<Button>();
        Listen(button, target, method, argument);
        return button;
    }

    public static void Listen(Button button, Object target, string method, object argument = null)
    {
        if (argument == null) button.onClick.AddPersistentListener(target, method);
        else button.onClick.AddPersistentListener(target, method, argument);
    }

    public static Slider Slider(string name, Transform parent, Object target, string method, float x = 0f, float y = 0f)
    {
        Slider slider = Ui(name, parent, x, y, 200f, 30f).Add<Slider>();
        slider.onValueChanged.AddPersistentListener(target, method);
        return slider;
    }

    public static Sprite Sprite(string name) { return new Sprite(name); }

    public static Sprite[] Sprites(string prefix, int count) { return Enumerable.Range(0, count).Select(i => Sprite(prefix + i)).ToArray(); }

    public static AudioSource Audio(GameObject go, string clip, float length = 0.3f)
    {
        AudioSource source = go.Add<AudioSource>();
        source.clip = new AudioClip(clip, length);
        return source;
    }
}
