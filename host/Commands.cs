// The host's commands, one a line: click, slide, stick, tap, key, wait, show and quit. Every
// command but wait and show runs one frame with its input; the event system hands pointer input
// to the objects during that frame.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    /// <summary>Runs one command line and prints what it shows; false once the line is quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                Engine.RunSeconds(Number(words[1]));
                return true;
            case "show":
                Console.Write(Show(words.Length > 1 ? rest : null));
                return true;
            case "click":
                EventSystem.current.QueueInput(() => Click(rest));
                break;
            case "slide":
                EventSystem.current.QueueInput(() => Slide(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words.Last())));
                break;
            case "stick":
                EventSystem.current.QueueInput(() => Stick(words[1], words[2] == "off" ? (Vector2?)null : new Vector2(Number(words[2]), Number(words[3]))));
                break;
            case "tap":
                Input.AddTouch(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
                break;
            case "key":
                Input.PressButton(rest);
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return true;
        }
        Engine.Step();
        return true;
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>An active object by name that the player can see: no disabled canvas above it.</summary>
    static GameObject Visible(string name)
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name && Shown(go.transform));
    }

    /// <summary>Whether no disabled canvas above hides the object.</summary>
    public static bool Shown(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() != null && !t.GetComponent<Canvas>().enabled) return false;
        return true;
    }

    /// <summary>Selects the button's object and runs its onClick, if it can be pressed.</summary>
    public static void Click(string name)
    {
        GameObject go = Visible(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || !button.enabled || !button.interactable)
        {
            Console.WriteLine("No button to press: " + name);
            return;
        }
        EventSystem.current.SetSelectedGameObject(go);
        button.onClick.Invoke();
    }

    public static void Slide(string name, float value)
    {
        GameObject go = Visible(name);
        if (go == null || go.GetComponent<Slider>() == null)
        {
            Console.WriteLine("No slider: " + name);
            return;
        }
        EventSystem.current.SetSelectedGameObject(go);
        go.GetComponent<Slider>().value = value;
    }

    /// <summary>Drags the level's move or shoot joystick toward a direction, or lets it go.</summary>
    public static void Stick(string which, Vector2? direction)
    {
        GameDirector director = Object.FindObjectsOfType<GameDirector>().FirstOrDefault();
        Joystick stick = director == null ? null : which == "move" ? director.MoveJoystick : director.ShootJoystick;
        if (stick == null || !stick.gameObject.activeInHierarchy)
        {
            Console.WriteLine("No joystick: " + which);
            return;
        }
        PointerEventData pointer = new PointerEventData(EventSystem.current);
        if (direction == null)
        {
            stick.OnPointerUp(pointer);
            return;
        }
        float radius = stick.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
        pointer.position = (Vector2)stick.transform.position + direction.Value * radius;
        if (!stick.IsDragging()) stick.OnPointerDown(pointer);
        stick.OnDrag(pointer);
    }

    /// <summary>The visible active objects under name (all when null) with their position and any
    /// text, image fill, slider value and health.</summary>
    public static string Show(string name)
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in Object.FindObjectsOfType<Transform>().Where(t => name == null ? t.parent == null : t.name == name).Select(t => t.gameObject).ToList())
            if (Shown(root.transform)) Describe(root.transform, 0, text);
        return text.ToString();
    }

    static void Describe(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeSelf || !Shown(t)) return;
        text.Append(new string(' ', depth * 2)).Append(t.name).Append(' ').Append(((Vector2)t.position).ToString());
        Text label = t.GetComponent<Text>();
        if (label != null && label.enabled) text.Append(" text=\"").Append(label.text).Append('"');
        Image image = t.GetComponent<Image>();
        if (image != null && image.fillAmount < 1f) text.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        Slider slider = t.GetComponent<Slider>();
        if (slider != null) text.Append(" value=").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        Character character = t.GetComponent<Character>();
        if (character != null) text.Append(" health=").Append(character.Health.ToString("0.#", CultureInfo.InvariantCulture));
        text.AppendLine();
        foreach (Transform child in t) Describe(child, depth + 1, text);
    }
}
