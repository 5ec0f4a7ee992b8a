/*
 * The example host: stands in for the engine's player. It registers the scenes of Scenes.cs, starts
 * "Main Menu" (or the scene named by the first argument), and turns the commands typed on standard
 * input into a player's input, running a frame after each one; `wait` runs frames for a time.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns each typed command into one player action on the loaded scene, then runs one frame so the
/// scripts react before the next command is read.
/// </summary>
public static class Program
{
    /// <summary>
    /// Public and non-public, instance and static: get, set and call can reach a script's private
    /// fields and methods, not just its public ones.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static void Main(string[] args)
    {
        // The builders must be registered before Load, which looks the scene up among them by
        // name.
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "Main Menu");
        // This first frame sends Start to the new scene's scripts, so the first show already
        // reflects their setup.
        Engine.Frame();
        Console.WriteLine("Commands: show [PATH], get PATH Component.member, click|enter|exit PATH, press BUTTON, "
            + "call PATH Component.method [ARG], set PATH Component.member VALUE, wait SECONDS, quit");
        string line;
        // Ends on end of input, or once a script has called Application.Quit, which sets
        // Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // A quoted run becomes one word without its quotes, so a path with spaces works: `show
            // "Menu/Options/Screen Settings"` gives the words show and Menu/Options/Screen
            // Settings. An empty pair of quotes gives an empty word.
            string[] words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            // A failing command, such as one missing a word or given a bad number, is printed and
            // the loop goes on. For an exception thrown inside an invoked method, the inner
            // exception is printed whole instead of the reflection wrapper's message.
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine(e is TargetInvocationException ? e.InnerException : e.Message);
            }
        }
    }

    /// <summary>
    /// Only wait, press and a bare show need no target; every other command resolves words[1] as a
    /// path first. Commands that act end with one frame, while show, get and unknown commands
    /// return without one.
    /// </summary>
    static void Run(string[] words)
    {
        string command = words[0];
        if (command == "wait")
        {
            // For example, wait 0.5 runs Math.Round(0.5 * 60) = 30 frames.
            Engine.Run(Number(words[1]));
            return;
        }
        if (command == "press")
        {
            // The press lasts one frame, because Frame clears the pressed set at its end, so
            // GetButtonDown sees it only during the frame that follows.
            Engine.Press(words[1]);
            Engine.Frame();
            return;
        }
        if (command == "show" && words.Length == 1)
        {
            Header();
            // Only root objects start a walk; Show descends into their children itself.
            Engine.Objects().Where(obj => !obj.transform.parent).ToList().ForEach(root => Show(root.transform, 0));
            return;
        }
        GameObject target = Engine.Find(words[1]);
        if (!target)
        {
            Console.WriteLine("Nothing at " + words[1]);
            return;
        }
        switch (command)
        {
            case "show":
                Header();
                Show(target.transform, 0);
                return;
            case "click":
                // Every component on the target that implements the handler gets its own empty
                // event data, in component order.
                target.GetComponents<IPointerClickHandler>().ToList().ForEach(handler => handler.OnPointerClick(new PointerEventData()));
                break;
            case "enter":
                target.GetComponents<IPointerEnterHandler>().ToList().ForEach(handler => handler.OnPointerEnter(new PointerEventData()));
                break;
            case "exit":
                target.GetComponents<IPointerExitHandler>().ToList().ForEach(handler => handler.OnPointerExit(new PointerEventData()));
                break;
            case "get":
                // Member takes the first member of that name, so a method name falls to the last
                // arm and reads "no such member".
                Console.WriteLine(words[2] + " = " + Format(Member(target, words[2], out object component) switch
                {
                    FieldInfo field => field.GetValue(component),
                    PropertyInfo property => property.GetValue(component),
                    _ => "no such member",
                }));
                return;
            case "set":
                // At most one of the two casts is not null. words[3] is converted to that member's
                // type, so "0.5" becomes a float for a float field.
                MemberInfo member = Member(target, words[2], out component);
                (member as FieldInfo)?.SetValue(component, Convert(words[3], ((FieldInfo)member).FieldType));
                (member as PropertyInfo)?.SetValue(component, Convert(words[3], ((PropertyInfo)member).PropertyType));
                break;
            case "call":
                // A field or property here fails the cast. Each parameter takes the next word from
                // words[3] on, so a two-parameter method needs two words, and extra words are
                // ignored.
                MethodInfo method = (MethodInfo)Member(target, words[2], out component);
                object[] arguments = method.GetParameters().Select((parameter, i) => Convert(words[3 + i], parameter.ParameterType)).ToArray();
                method.Invoke(component, arguments);
                break;
            default:
                Console.WriteLine("Unknown command " + command);
                return;
        }
        Engine.Frame();
    }

    /// <summary>
    /// The name has the form Component.member. The component is matched by the short name of its
    /// type, and the first match is taken. A name without a dot throws when parts[1] is read.
    /// </summary>
    static MemberInfo Member(GameObject target, string name, out object component)
    {
        string[] parts = name.Split('.');
        component = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (component == null)
        {
            throw new ArgumentException(target.name + " has no " + parts[0]);
        }
        return component.GetType().GetMember(parts[1], Members).FirstOrDefault() ?? throw new ArgumentException(parts[0] + " has no " + parts[1]);
    }

    static object Convert(string text, Type type)
    {
        // Only types that ChangeType can reach work, such as int, float, bool and string. The
        // invariant culture makes "0.5" parse the same on any locale.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void Header()
    {
        Console.WriteLine("Scene: " + Engine.sceneName + " | Screen: " + Screen.currentResolution + (Screen.fullScreen ? " fullscreen" : " windowed")
            + " | Quality: " + QualitySettings.GetQualityLevel() + " | Mixer: " + string.Join(", ", Scenes.mixer.values.Select(pair => pair.Key + " " + Format(pair.Value))));
    }

    static void Show(Transform obj, int depth)
    {
        // Two spaces of indent per level of depth, followed by the world position.
        string line = new string(' ', 2 * depth) + obj.name + (obj.gameObject.activeSelf ? "" : " (inactive)") + " " + obj.position;
        foreach (Component component in obj.gameObject.GetComponents<Component>())
        {
            line += component switch
            {
                RectTransform rect => rect.width == 0 ? "" : " size " + Format(rect.width) + " x " + Format(rect.height),
                Image image => " Image(" + (image.sprite ? image.sprite.name : "none") + ")",
                TextMeshProUGUI text => " Text(\"" + text.text + "\" " + text.color + ")",
                HorizontalOrVerticalLayoutGroup group => " " + group.GetType().Name + "(spacing " + Format(group.spacing) + ")",
                Slider slider => " Slider(" + Format(slider.value) + ")",
                Toggle toggle => " Toggle(" + toggle.isOn + ")",
                TMP_Dropdown dropdown => " Dropdown(" + dropdown.value + " of " + string.Join(", ", dropdown.options) + ")",
                Animator animator => " Animator(trigger " + (animator.lastTrigger ?? "none") + ")",
                Camera camera => " Camera(" + camera.backgroundColor + ")",
                _ => " " + component.GetType().Name,
            };
            // Disabled scripts and components are flagged after their own entry.
            line += component is Behaviour behaviour && !behaviour.enabled ? " (disabled)" : "";
        }
        Console.WriteLine(line);
        for (int i = 0; i < obj.childCount; i++)
        {
            Show(obj.GetChild(i), depth + 1);
        }
    }

    static string Format(object value)
    {
        // Floats and other IFormattable values print with the invariant culture, so 0.5 never
        // shows as 0,5; null prints as "null".
        return value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? "null";
    }
}
