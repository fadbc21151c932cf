// The Unity player's part around the scripts: it loads scenes, runs frames, and turns typed
// commands into keys, taps, pointer presses and finger moves, the way the EventSystem routes them.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using DragonBones;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// The joystick the last touch command landed on; drag and lift are sent to it until lift
    /// clears it, and Start resets it to null.
    /// </summary>
    static Joystick touched;

    /// <summary>
    /// Set once quit has run, either from the quit command or after the game asked to quit; Program
    /// stops reading input when it is true.
    /// </summary>
    public static bool Quitting { get; private set; }

    public static void Start(int scene)
    {
        // Both pieces of state are reset before the scenes are registered and Boot is given the
        // number of the scene to start in.
        Quitting = false;
        touched = null;
        Scenes.Register();
        Engine.Boot(scene);
    }

    /// <summary>Runs one command; see the README for the list.</summary>
    public static void Execute(string line)
    {
        // The split keeps at most two parts, the command word and the rest, so "touch 960 300"
        // gives the argument "960 300"; a blank line does nothing.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same on any machine.
                Engine.RunSeconds(double.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "press":
                // Key names ignore case, so "space" matches KeyCode.Space, and an unknown name
                // throws. Press runs one frame after the key goes down, while hold and release
                // only change the key's state and leave the frames to wait.
                Engine.Press(Enum.Parse<KeyCode>(arg, true));
                Engine.Frame();
                break;
            case "hold":
                Engine.Hold(Enum.Parse<KeyCode>(arg, true));
                break;
            case "release":
                Engine.Release(Enum.Parse<KeyCode>(arg, true));
                break;
            case "click":
                Click(arg);
                break;
            case "down":
            case "up":
                Pointer(arg, words[0] == "down");
                break;
            case "touch":
            case "drag":
            case "lift":
                Finger(words[0], arg);
                break;
            case "show":
                Engine.Out.Write(Show(arg));
                break;
            case "prefs":
                foreach (var kv in Engine.Prefs)
                    Engine.Out.WriteLine(kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
                break;
            case "focus":
                Engine.Focus(arg == "on");
                break;
            case "quit":
                Engine.Quit();
                Quitting = true;
                break;
            default:
                Engine.Out.WriteLine("unknown command: " + words[0]);
                break;
        }
        // Checked after every command, so a quit the game requested during it is reported and
        // carried out once; the Quitting test keeps an explicit quit from being repeated here.
        if (Engine.QuitRequested && !Quitting)
        {
            Engine.Out.WriteLine("the game quit");
            Engine.Quit();
            Quitting = true;
        }
    }

    /// <summary>A tap on a Button runs its onClick, unless the Button or its object is disabled.</summary>
    static void Click(string name)
    {
        // When Reach gives null it has already printed why, and the ?. skips the click. A Button
        // that is found but disabled gets a message instead of a click.
        Button button = Reach<Button>(name, "button");
        if (button != null && !button.enabled)
            Engine.Out.WriteLine(name + " is disabled");
        else
            button?.onClick.Invoke();
    }

    /// <summary>The control's T where a finger can reach it; else says so and gives null.</summary>
    static T Reach<T>(string name, string what) where T : Component
    {
        // GameObject.Find returns active objects only, so an inactive control is reported as not
        // on screen.
        GameObject go = GameObject.Find(name);
        T control = go == null ? null : go.GetComponent<T>();
        if (control != null && OnScreen(go.transform))
            return control;
        Engine.Out.WriteLine("no " + what + " " + name + " on screen");
        return null;
    }

    /// <summary>Within the screen's pixels and not scaled away, where a finger can reach it.</summary>
    static bool OnScreen(Transform t)
    {
        // The position is read before the loop moves t up to its parents. A zero x or y scale on
        // the object or on any ancestor hides it, as with the settings items kept at scale 0.
        // Otherwise the point must lie within 0 to Screen.width and 0 to Screen.height.
        Vector3 p = t.position;
        for (; t != null; t = t.parent)
            if (t.localScale.x == 0 || t.localScale.y == 0)
                return false;
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }

    /// <summary>Pointer down or up on a control that acts on press and release.</summary>
    static void Pointer(string name, bool down)
    {
        PointerTrigger trigger = Reach<PointerTrigger>(name, "press control");
        if (trigger != null)
            (down ? trigger.down : trigger.up).Invoke();
    }

    /// <summary>touch X Y puts a finger on the joystick under it, drag X Y moves it, lift raises it.</summary>
    static void Finger(string action, string arg)
    {
        // Unless exactly two numbers are given, the position is (0, 0), so drag and lift need no
        // coordinates.
        float[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        var e = new PointerEventData { position = xy.Length == 2 ? new Vector2(xy[0], xy[1]) : Vector2.zero };
        if (action == "touch")
        {
            // The first joystick across all scene roots whose area holds the point wins. Under
            // compares the point with the centre plus or minus half of sizeDelta, so a 600 x 400
            // area centred at (320, 300) covers x 20 to 620 and y 100 to 500.
            touched = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Joystick>()).FirstOrDefault(j => Under(j, e.position));
            if (touched == null)
                Engine.Out.WriteLine("no joystick at " + arg);
            else
                touched.OnPointerDown(e);
        }
        else if (touched == null)
            Engine.Out.WriteLine("no finger down");
        else if (action == "drag")
            touched.OnDrag(e);
        else
        {
            touched.OnPointerUp(e);
            // Forgetting the joystick makes any later drag print "no finger down" until the next
            // touch.
            touched = null;
        }
    }

    static bool Under(Joystick j, Vector2 p)
    {
        var rect = (RectTransform)j.transform;
        Vector2 centre = rect.position, half = rect.sizeDelta / 2;
        return Math.Abs(p.x - centre.x) <= half.x && Math.Abs(p.y - centre.y) <= half.y;
    }

    /// <summary>The scene, or the named object's subtree, one object a line.</summary>
    public static string Show(string name = "")
    {
        var text = new StringBuilder();
        if (name == "")
        {
            // An empty name lists every root except the hidden tween runner's object.
            foreach (GameObject root in Engine.Roots.Where(r => r.name != "[DOTween]"))
                Show(root, 0, text);
        }
        else if (Named(name) is GameObject found)
            Show(found, 0, text);
        else
            text.AppendLine("nothing named " + name);
        return text.ToString();
    }

    /// <summary>The first object of the scene with that name, active or not.</summary>
    public static GameObject Named(string name) => Engine.Roots.Select(r => Find(r, name)).FirstOrDefault(f => f != null);

    /// <summary>
    /// The search is depth first in child order and reaches inactive objects, which GameObject.Find
    /// skips.
    /// </summary>
    static GameObject Find(GameObject go, string name)
    {
        if (go.name == name)
            return go;
        for (int i = 0; i < go.transform.childCount; i++)
            if (Find(go.transform.GetChild(i).gameObject, name) is GameObject found)
                return found;
        return null;
    }

    static void Show(GameObject go, int depth, StringBuilder text)
    {
        // Each line is indented two spaces per depth. An inactive object is marked as such, and
        // its children are left out.
        text.Append(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeSelf)
        {
            text.AppendLine(" (inactive)");
            return;
        }
        Vector3 position = go.transform.position;
        // A position with z at 0 is printed as a 2D vector.
        text.Append(" ").Append(position.z == 0 ? ((Vector2)position).ToString() : position.ToString());
        // Each extra is printed only when it differs from its default: the x scale when the scale
        // is not one, the alpha when it is not 1, and the fill only for Filled images.
        if (go.transform.localScale != Vector3.one)
            text.Append(" scale=").Append(go.transform.localScale.x.ToString("0.###", CultureInfo.InvariantCulture));
        if (go.GetComponent<Graphic>() is Graphic graphic && graphic.color.a != 1)
            text.Append(" alpha=").Append(graphic.color.a.ToString("0.###", CultureInfo.InvariantCulture));
        if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI label)
            text.Append(" text=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
        if (go.GetComponent<Image>() is Image image)
        {
            if (image.sprite != null)
                text.Append(" sprite=").Append(image.sprite.name);
            if (image.type == Image.Type.Filled)
                text.Append(" fill=").Append(image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture));
        }
        if (go.GetComponent<Button>() is Button button)
            text.Append(button.enabled ? " button=on" : " button=off");
        // anim appears only once the armature has played an animation.
        if (go.GetComponent<UnityArmatureComponent>() is UnityArmatureComponent armature && armature.animation.lastAnimationName != "")
            text.Append(" anim=").Append(armature.animation.lastAnimationName);
        text.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++)
            Show(go.transform.GetChild(i).gameObject, depth + 1, text);
    }
}

/// <summary>A control that acts on press and release, wired as the scene's pointer events would be.</summary>
public class PointerTrigger : MonoBehaviour
{
    /// <summary>
    /// Pointer invokes down or up, and Make.Press adds the scene's listeners to them.
    /// </summary>
    public UnityEngine.Events.UnityEvent down = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent up = new UnityEngine.Events.UnityEvent();
}
