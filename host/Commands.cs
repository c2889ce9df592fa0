/*
 * Reads text commands and drives the hosted game through EngineHost. Run passes each input line to
 * Execute until the input ends or a quit arrives. Execute echoes the line, dispatches on its first
 * word to Find, Click, Call or the show builders, and then advances one frame. Bad input raises
 * HostError, FormatException or OverflowException, which print as "error:" lines and leave the
 * loop running. Call resolves a component type and an overload by reflection, converts the string
 * arguments with Parse and invokes the method; ShowAll and ShowObject only read state and build
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Quabetec;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands, one a line, each echoed:
///   call [OBJECT:]Type.Method [args]   what a button's OnClick does: a public method (a vector: X,Y,Z)
///   click OBJECT                       presses the Button on that object (if active and interactable)
///   toggle OBJECT                      flips the Toggle on that object
///   key KEY                            a key press (I, O, Escape)
///   mouse down|move|up X Y [button]    the mouse
///   frames N | seconds S               runs the game on
///   show | show OBJECT                 the open windows and active texts | what is drawn of one object
///   quit
/// Every command but show runs one frame after it.
/// </summary>
public class Commands
{
    /// <summary>
    /// Receives the echoed commands, the error lines, the show text and the exceptions thrown by
    /// methods that Call invokes.
    /// </summary>
    readonly TextWriter _out;

    public Commands(TextWriter output)
    {
        _out = output;
    }

    public void Run(TextReader input)
    {
        string line;
        // The loop stops when ReadLine returns null at the end of the input, or when Execute
        // returns false after quit. The short-circuit means a null line never reaches Execute.
        while ((line = input.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>Runs one command; false after quit.</summary>
    public bool Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are not echoed, not run and advance no frame.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        _out.WriteLine("> " + line);
        // RemoveEmptyEntries keeps repeated spaces from producing empty arguments. The trimmed
        // line is non-empty here, so words[0] always exists.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // The cases that return (quit, frames, seconds, show) skip the single Frame below. The
            // cases that break get exactly one frame after their effect.
            switch (words[0])
            {
                case "quit":
                    return false;
                case "frames":
                    // Counts down from N, so "frames 0" or a negative count runs no frame. A
                    // non-numeric N throws FormatException, which is reported below.
                    for (int i = int.Parse(Arg(words, 1)); i > 0; i--)
                    {
                        EngineHost.Frame();
                    }
                    return true;
                case "seconds":
                    // The invariant culture makes "0.5" parse with a dot whatever the machine's
                    // locale is.
                    EngineHost.Run(float.Parse(Arg(words, 1), CultureInfo.InvariantCulture));
                    return true;
                case "show":
                    // With a name, ShowObject throws HostError when no object has that name.
                    _out.Write(words.Length > 1 ? ShowObject(words[1]) : ShowAll());
                    return true;
                case "call":
                    // Every word after the target becomes one string argument. For example, "call
                    // MainPanel.OpenGarage" passes an empty array.
                    Call(Arg(words, 1), words.Skip(2).ToArray());
                    break;
                case "click":
                    Click(Arg(words, 1));
                    break;
                case "toggle":
                    Toggle toggle = Find(Arg(words, 1)).GetComponent<Toggle>();
                    // Reading words[1] cannot fail here, because Arg has already required it.
                    Require(toggle != null, "no Toggle on " + words[1]);
                    toggle.isOn = !toggle.isOn;
                    break;
                case "key":
                    KeyCode key;
                    // The word must name a KeyCode member; the error lists every name that is
                    // accepted.
                    Require(Enum.TryParse(Arg(words, 1), out key), "unknown key " + words[1] + " (keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")");
                    EngineHost.PressKey(key);
                    break;
                case "mouse":
                    Require(words.Length >= 4 && (words[1] == "down" || words[1] == "move" || words[1] == "up"), "usage: mouse down|move|up X Y [button]");
                    // The mouse button defaults to 0 when no fifth word is given.
                    int button = words.Length > 4 ? int.Parse(words[4]) : 0;
                    // up always releases and down always presses. A move keeps whatever
                    // Input.GetMouseButton reports for that button, so a down, move, up sequence
                    // drags with the button held.
                    bool held = words[1] == "up" ? false : words[1] == "down" || Input.GetMouseButton(button);
                    EngineHost.Mouse(button, held, new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), 0));
                    break;
                default:
                    throw new HostError("unknown command '" + words[0] + "'");
            }
            // Runs one frame after every command that changes state, so its effects are processed
            // before the next command reads the scene.
            EngineHost.Frame();
        }
        catch (HostError e)
        {
            _out.WriteLine("error: " + e.Message);
        }
        catch (Exception e) when (e is FormatException || e is OverflowException)
        {
            _out.WriteLine("error: " + e.Message);
        }
        return true;
    }

    /// <summary>
    /// Marks errors in a command's input; Execute prints the message and goes on with the next
    /// line.
    /// </summary>
    class HostError : Exception
    {
        public HostError(string message) : base(message) { }
    }

    static void Require(bool condition, string message)
    {
        if (!condition)
        {
            throw new HostError(message);
        }
    }

    /// <summary>
    /// Returns the word at that index, or raises HostError naming the command when the line is too
    /// short.
    /// </summary>
    static string Arg(string[] words, int index)
    {
        Require(words.Length > index, "missing argument for " + words[0]);
        return words[index];
    }

    /// <summary>The object of that name in the loaded scenes, an active one first.</summary>
    static GameObject Find(string name)
    {
        // An object found later replaces the current one only when it is active and the current
        // one is not. Example: objects A(inactive), A(active), A(active) in that order give the
        // second one. Without any active match, the first inactive one in EngineHost.Objects order
        // is kept.
        GameObject found = null;
        foreach (GameObject go in EngineHost.Objects)
        {
            if (go.name == name && (found == null || go.activeInHierarchy && !found.activeInHierarchy))
            {
                found = go;
            }
        }
        Require(found != null, "no object named " + name);
        return found;
    }

    void Click(string name)
    {
        GameObject go = Find(name);
        Button button = go.GetComponent<Button>();
        Require(button != null, "no Button on " + name);
        // The checks run in order, so a missing Button is reported before an inactive object, and
        // that before a button that is not interactable.
        Require(go.activeInHierarchy, name + " is not active");
        Require(button.interactable, name + " is not interactable");
        // The listeners run directly, with no pointer event or EventSystem involved.
        button.onClick.Invoke();
    }

    void Call(string target, string[] args)
    {
        string objectName = null;
        // Only the first colon splits. "settingWindow:MainPanel.OpenGarage" gives the object
        // "settingWindow" and the target "MainPanel.OpenGarage".
        int colon = target.IndexOf(':');
        if (colon >= 0)
        {
            objectName = target.Substring(0, colon);
            target = target.Substring(colon + 1);
        }
        // LastIndexOf keeps namespace dots in the type name: "Quabetec.X.Go" gives the type
        // "Quabetec.X" and the method "Go". dot > 0 rejects both ".Go" and a target with no dot.
        int dot = target.LastIndexOf('.');
        Require(dot > 0, "usage: call [OBJECT:]Type.Method [args]");
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        // Looks only in the assembly that defines MainPanel. The name must be the full name,
        // namespace included.
        Type type = typeof(MainPanel).Assembly.GetType(typeName);
        Require(type != null && typeof(Component).IsAssignableFrom(type), "no component type " + typeName);

        Component component = null;
        // With an object name, only that object is searched. Without one, every object is
        // searched, and the same rule as Find decides: an active holder wins over an inactive one.
        foreach (GameObject go in objectName != null ? new[] { Find(objectName) } : EngineHost.Objects)
        {
            Component c = go.GetComponent(type);
            if (c != null && (component == null || go.activeInHierarchy && !component.gameObject.activeInHierarchy))
            {
                component = c;
            }
        }
        Require(component != null, "no " + typeName + " in the scene");

        // A purchase is answered by billing alone: its answer is no button's.
        Require(!(type == typeof(IapManager) && methodName == "InPurchasCallBack"), "a purchase's answer comes only from billing");
        // Picks the first public instance method with that name whose parameter count is at least
        // the argument count and whose required count is at most it. For example, Foo(int a, int b
        // = 2) matches one or two arguments. When several overloads fit, the first that GetMethods
        // returns wins.
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => m.Name == methodName && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.IsOptional) <= args.Length)
            .FirstOrDefault();
        Require(method != null, typeName + " has no public method " + methodName + " taking " + args.Length + " argument(s)");
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            try
            {
                // Trailing parameters with no argument take their declared default values.
                values[i] = i < args.Length ? Parse(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
            }
            catch (Exception e)
            {
                // Any conversion failure is reported with the argument's 1-based position and the
                // parameter's type name.
                throw new HostError("argument " + (i + 1) + " (" + parameters[i].ParameterType.Name + "): " + e.Message);
            }
        }
        try
        {
            // Exceptions thrown inside the invoked method arrive wrapped in
            // TargetInvocationException. They are printed with the inner exception rather than as
            // "error:", and Execute still runs its frame afterwards.
            method.Invoke(component, values);
        }
        catch (TargetInvocationException e)
        {
            _out.WriteLine("exception in " + typeName + "." + methodName + ": " + e.InnerException);
        }
    }

    /// <summary>
    /// Strings pass unchanged and enums parse by member name. A Vector3 comes from a comma list, so
    /// "1,2" gives (1,2,0) and "1,2,3" gives (1,2,3). Every other type goes through
    /// Convert.ChangeType, for example "3" to int or "True" to bool.
    /// </summary>
    static object Parse(string text, Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(Vector3))
        {
            float[] xyz = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    // ---- show ----

    static readonly Type[] WindowTypes =
    {
        typeof(MainPanel), typeof(GaragePanel), typeof(UITweener), typeof(UIScaler), typeof(UICommonWnd), typeof(UIShowBikeWnd),
        typeof(UITryBikeFreeWnd), typeof(IapRecommend), typeof(IapGoldPackage), typeof(UILevelDifficlty), typeof(UISettlement), typeof(LevelLoding),
    };

    /// <summary>
    /// Gives only the parent's name and the object's own name, not the full hierarchy. A root
    /// object prints its name alone.
    /// </summary>
    static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        return parent == null ? go.name : parent.gameObject.name + "/" + go.name;
    }

    public static string ShowAll()
    {
        var sb = new StringBuilder();
        // The header gives the scene name and Time.time to two decimals, such as "scene Entry,
        // 1.50 s".
        sb.AppendLine("scene " + EngineHost.CurrentScene + ", " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        var windows = new List<string>();
        var texts = new List<string>();
        foreach (GameObject go in EngineHost.Objects)
        {
            // Inactive objects contribute neither windows nor texts.
            if (!go.activeInHierarchy)
            {
                continue;
            }
            // An object counts as a window when it carries any of the WindowTypes, or when it is
            // UIManager's settingWindow, which carries none of them. The && binds before the ||.
            if (WindowTypes.Any(t => go.GetComponent(t) != null) || UIManager.instance != null && go == UIManager.instance.settingWindow)
            {
                windows.Add(go.name);
            }
            Text text = go.GetComponent<Text>();
            TMPro.TextMeshProUGUI tmp = go.GetComponent<TMPro.TextMeshProUGUI>();
            // A legacy Text is read before a TextMeshProUGUI. Null or empty strings are left out
            // of the list.
            string value = text != null ? text.text : tmp != null ? tmp.text : null;
            if (!string.IsNullOrEmpty(value))
            {
                texts.Add("  " + Path(go) + ": " + value);
            }
        }
        sb.AppendLine("windows: " + string.Join(", ", windows));
        sb.AppendLine("texts:");
        foreach (string t in texts)
        {
            sb.AppendLine(t);
        }
        return sb.ToString();
    }

    public static string ShowObject(string name)
    {
        GameObject go = Find(name);
        Transform t = go.transform;
        var sb = new StringBuilder();
        // Reports one of three states: active in the hierarchy; switched on but under an inactive
        // parent; or switched off itself.
        sb.AppendLine(Path(go) + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent inactive)" : "inactive")
            + ", position " + t.position + ", local " + t.localPosition + ", scale " + t.localScale + ", rotation " + t.localEulerAngles);
        Graphic graphic = go.GetComponent<Graphic>();
        if (graphic != null)
        {
            Text text = graphic as Text;
            TMPro.TextMeshProUGUI tmp = graphic as TMPro.TextMeshProUGUI;
            Image image = graphic as Image;
            sb.Append("  " + graphic.GetType().Name + ": colour " + graphic.color);
            sb.Append(text != null ? ", text \"" + text.text + "\"" : tmp != null ? ", text \"" + tmp.text + "\"" : "");
            sb.Append(image != null ? ", sprite " + (image.sprite == null ? "none" : image.sprite.name) : "");
            // The main texture's offset is shown for every Graphic.
            sb.AppendLine(", texture offset " + graphic.material.GetTextureOffset("_MainTex"));
            // The vertex colours are listed only when a BaseMeshEffect sits on the same object.
            if (go.GetComponent<BaseMeshEffect>() != null)
            {
                sb.AppendLine("  vertex colours: " + string.Join(" ", graphic.BuildMesh().Select(v => v.color.ToString())));
            }
        }
        Selectable selectable = go.GetComponent<Selectable>();
        if (selectable != null)
        {
            sb.Append("  " + selectable.GetType().Name + ": interactable " + selectable.interactable);
            Slider slider = selectable as Slider;
            Toggle toggle = selectable as Toggle;
            sb.AppendLine(slider != null ? ", value " + slider.value.ToString("0.###", CultureInfo.InvariantCulture) : toggle != null ? ", isOn " + toggle.isOn : "");
        }
        ScrollRect scroll = go.GetComponent<ScrollRect>();
        if (scroll != null)
        {
            sb.AppendLine("  ScrollRect: horizontal position " + scroll.horizontalNormalizedPosition.ToString("0.###", CultureInfo.InvariantCulture));
        }
        Animator animator = go.GetComponent<Animator>();
        if (animator != null)
        {
            sb.AppendLine("  Animator: enabled " + animator.enabled + ", last trigger " + (animator.lastTrigger ?? "none"));
        }
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null)
        {
            sb.AppendLine("  AudioSource: playing " + audio.isPlaying);
        }
        ParticleSystem particles = go.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            sb.AppendLine("  ParticleSystem: playing " + particles.isPlaying);
        }
        DeformVignette vignette = go.GetComponent<DeformVignette>();
        if (vignette != null)
        {
            sb.AppendLine("  DeformVignette: enabled " + vignette.enabled + ", centre and radius " + vignette.vignetteCenterRadius);
        }
        // Including inactive children and then keeping only the components on this object lists
        // its own behaviours, enabled or not. Graphic and Selectable components are left out
        // because they were reported above.
        var scripts = go.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == go && !(c is Graphic) && !(c is Selectable)).Select(c => c.GetType().Name);
        sb.AppendLine("  scripts: " + string.Join(", ", scripts));
        if (t.childCount > 0)
        {
            var children = new List<string>();
            for (int i = 0; i < t.childCount; i++)
            {
                GameObject child = t.GetChild(i).gameObject;
                // "(off)" marks a child whose own active flag is false; the parent's state does
                // not affect it.
                children.Add(child.name + (child.activeSelf ? "" : " (off)"));
            }
            sb.AppendLine("  children: " + string.Join(", ", children));
        }
        return sb.ToString();
    }
}
