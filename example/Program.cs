using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. It loads the Menu scene, then reads commands, one a line,
/// from standard input (see README) and stops at the end of input.
/// </summary>
public static class Program
{
    /// <summary>Optional arguments: the screen's width and height (2340 1080 if not given).</summary>
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Start(Player.PrefsFile, args.Length == 2 ? int.Parse(args[0]) : 2340, args.Length == 2 ? int.Parse(args[1]) : 1080);
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "click":
                    var button = Find(rest, g => g.activeInHierarchy && g.GetComponent<UIButton>());
                    if (button)
                    {
                        button.SendMessage("OnClick");
                        Player.Frame();
                    }
                    break;
                case "press":
                case "release":
                    Find(rest)?.SendMessage("OnPress", words[0] == "press");
                    break;
                case "key":
                    Player.PressKey(Enum.Parse<KeyCode>(rest));
                    break;
                case "tilt":
                    Input.acceleration = new Vector3(Number(rest), 0, 0);
                    break;
                case "frames":
                    for (int i = int.Parse(rest); i > 0; i--)
                        Player.Frame();
                    break;
                case "move":
                    var moved = Find(Name(words, 3));
                    if (moved)
                        moved.transform.position = new Vector3(Number(words[^3]), Number(words[^2]), Number(words[^1]));
                    break;
                case "speed":
                    var car = Find(Name(words, 2));
                    if (car)
                    {
                        car.GetComponent<Rigidbody>().velocity = car.transform.forward * Number(words[^2]);
                        foreach (var wheel in car.transform.GetComponentsInChildren<WheelCollider>())
                            wheel.rpm = Number(words[^1]);
                    }
                    break;
                case "hit":
                    GameObject self = Find(words[1]), other = Find(words[2]);
                    if (self && other)
                        self.SendMessage("OnCollisionEnter", new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = other.transform.position } } });
                    break;
                case "show":
                    Show(rest);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad arguments: " + line);
        }
    }

    private static string Name(string[] words, int numbers) => string.Join(" ", words.Skip(1).Take(words.Length - 1 - numbers));

    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>The newest object of that name, so a window opened on top is found first.</summary>
    private static GameObject Find(string name, Func<GameObject, bool> filter = null)
    {
        var found = Player.Objects.LastOrDefault(g => g.name == name && (filter == null || filter(g)));
        if (!found)
            Console.WriteLine("no object " + name);
        return found;
    }

    private static void Show(string name)
    {
        if (name == "")
        {
            var manager = GameManager.Instance;
            Console.WriteLine($"level {Application.loadedLevelName}, LevelIndex {(manager ? manager.LevelIndex : 0)}, " +
                              $"UnlockedLevel {UserData.UnlockedLevel}, Music {UserData.Music}, Sound {UserData.Sound}, Control {(UserData.Control == ControlType.Arrows ? "Arrows" : "Tilt")}, " +
                              $"timeScale {Time.timeScale}, GamePaused {GameTools.GamePaused}, opened {Player.OpenedUrl ?? "none"}, quit {Player.QuitAsked}");
            return;
        }
        foreach (var go in Player.Objects.Where(g => g.name == name))
        {
            Console.WriteLine($"{go.name}: {(go.activeInHierarchy ? "active" : "inactive")}, tag {go.tag}");
            foreach (var component in go.transform.GetComponentsInChildren(typeof(Component)).Where(c => c.gameObject == go))
            {
                var type = component.GetType();
                var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, f.GetValue(component)))
                    .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object))
                        .Select(p => (p.Name, p.GetValue(component))));
                Console.WriteLine($"  {type.Name}: " + string.Join(", ", values.Select(v => v.Name + " " + Format(v.Item2))));
            }
        }
    }

    private static string Format(object value)
    {
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Object o:
                return o ? o.name ?? o.GetType().Name : "null";
            case string s:
                return s;
            case IEnumerable items:
                return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
        }
        var type = value.GetType();
        if (type.IsPrimitive || type.IsEnum || type.IsValueType)
            return value.ToString();
        return "{" + string.Join(", ", type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + " " + Format(f.GetValue(value)))
            .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Select(p => p.Name + " " + Format(p.GetValue(value))))) + "}";
    }
}
