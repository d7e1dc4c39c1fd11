// The start: does the host's part that Unity would. It makes what the menu scene leaves alive,
// loads the gameplay scene, then reads commands from standard input, one a line, runs frames and
// prints what the game logs.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// These are the keys that show prints when they are set; Coming_From_GP is read as a string,
    /// the others as ints.
    /// </summary>
    static readonly string[] Prefs = { "Selected_level", "Selected_plane", "unlockLevel", "totalCoins_Earned", "ChartBoastPart", "Coming_From_GP" };

    /// <summary>
    /// Runs one command per line until standard input ends.
    /// </summary>
    static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Reset and the cleared shader set start each boot from nothing. Scene 1 is registered to
    /// build nothing, while scene 2 is the gameplay scene; it is loaded and one frame runs right
    /// after, as the level command also does.
    /// </summary>
    public static void Boot()
    {
        EngineLoop.Reset();
        Shader.available.Clear();
        Shader.available.Add(PostProcessingBehaviour.UberShader);
        EngineLoop.Build(GameplayScene.BuildMenuSurvivors);
        EngineLoop.scenes[1] = () => { };
        EngineLoop.scenes[2] = GameplayScene.Build;
        SceneManager.LoadScene(2);
        EngineLoop.Frame();
    }

    public static void Run(string line)
    {
        // Blank or space-only lines do nothing. An exception from any command, such as "wait" with
        // no number, is printed with its line, and reading goes on.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            Execute(words);
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot run '" + line + "': " + e.Message);
        }
    }

    static void Execute(string[] words)
    {
        // gsh may be null or destroyed; press and show test it with Unity's bool conversion before
        // using it.
        Gameplay_Script_Handler game = Gameplay_Script_Handler.gsh;
        switch (words[0])
        {
            case "level":
                // Sets the level and, if given, the plane, then reloads scene 2 and runs one
                // frame.
                PlayerPrefs.SetInt("Selected_level", int.Parse(words[1]));
                if (words.Length > 2)
                {
                    PlayerPrefs.SetInt("Selected_plane", int.Parse(words[2]));
                }
                SceneManager.LoadScene(2);
                EngineLoop.Frame();
                break;
            case "wait":
                // Sixty frames per second of game time: "wait 1.5" runs 90 frames, and "wait
                // 0.005" rounds to 0 and runs none.
                for (int frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60); frames > 0; frames--)
                {
                    EngineLoop.Frame();
                }
                break;
            case "press":
                // Only names of public methods on Gameplay_Script_Handler pass. An overloaded name
                // makes GetMethod throw, which Run prints.
                if (!game || typeof(Gameplay_Script_Handler).GetMethod(words[1]) == null)
                {
                    Console.WriteLine("no button " + words[1]);
                }
                else
                {
                    game.gameObject.SendMessage(words[1], Argument(words, 2));
                }
                break;
            case "call":
                GameObject target = Named(words[1]);
                if (target)
                {
                    // Unlike press, this reaches any method on any object found by name.
                    target.SendMessage(words[2], Argument(words, 3));
                }
                break;
            case "hit":
                GameObject a = Named(words[1]), b = Named(words[2]);
                // Named already reports a missing name, so the contact message appears only when
                // both objects were found.
                if (a && b && !EngineLoop.Contact(a, b))
                {
                    Console.WriteLine("no contact: both objects must be active and have a collider");
                }
                break;
            case "axis":
                // CnInputManager.GetAxis reads these same axes.
                Input.axes[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "key":
                KeyCode key;
                // Key names are matched case-sensitively against KeyCode. Any third word other
                // than "down" releases the key, and a missing one throws.
                if (!Enum.TryParse(words[1], out key))
                {
                    Console.WriteLine("unknown key " + words[1]);
                }
                else if (words[2] == "down")
                {
                    Input.keys.Add(key);
                }
                else
                {
                    Input.keys.Remove(key);
                }
                break;
            case "show":
                if (words.Length > 1)
                {
                    ShowObject(Named(words[1]));
                }
                else
                {
                    Show(game);
                }
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    // The object of that name, or else the newest whose name starts with it; active objects first.
    public static GameObject Find(string name)
    {
        foreach (var group in EngineLoop.objects.AsEnumerable().Reverse().GroupBy(o => !o.activeInHierarchy).OrderBy(g => g.Key))
        {
            GameObject found = group.FirstOrDefault(o => o.name == name) ?? group.FirstOrDefault(o => o.name.StartsWith(name));
            if (found)
            {
                return found;
            }
        }
        return null;
    }

    static GameObject Named(string name)
    {
        GameObject found = Find(name);
        if (!found)
        {
            Console.WriteLine("unknown object " + name);
        }
        return found;
    }

    /// <summary>
    /// "true" gives a bool, "2" gives the float 2 (never an int), and any other word gives an
    /// object found by name, which may be null. A missing word gives null.
    /// </summary>
    static object Argument(string[] words, int index)
    {
        bool flag;
        float number;
        if (words.Length <= index)
        {
            return null;
        }
        if (bool.TryParse(words[index], out flag))
        {
            return flag;
        }
        if (float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            return number;
        }
        return Named(words[index]);
    }

    static void Show(Gameplay_Script_Handler game)
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + ", time scale " + Format(Time.timeScale));
        if (game)
        {
            // The target count comes from the selected level's row; an out-of-range level throws
            // here, and Run prints the error.
            Console.WriteLine("level " + game.selectedLevel_Prefs + ", targets " + Format(game.currentTarget) + "/" + game.levels[game.selectedLevel_Prefs].targetCounts);
            GameObject player = game.player;
            Console.WriteLine(player ? "player " + player.name + (player.activeSelf ? "" : " (off)") + ": " + Fields(player.GetComponent<FlightSystem>()) + " " + Fields(player.GetComponent<DamageManager>()) : "player none");
            // The PauseButton's parent is the Canvas, so this prints the whole UI tree.
            ShowTree(game.gameUI.PauseButton.transform.parent, "");
        }
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", Prefs.Where(PlayerPrefs.HasKey).Select(k => k + "=" + (k == "Coming_From_GP" ? PlayerPrefs.GetString(k) : PlayerPrefs.GetInt(k).ToString()))));
    }

    // The UI: each element, whether it is on, and its text, bar and button state.
    static void ShowTree(Transform element, string indent)
    {
        // activeSelf shows only an element's own flag, so a child of an inactive parent still
        // prints as on.
        Console.WriteLine(indent + element.name + (element.gameObject.activeSelf ? "" : " (off)") + " " + Fields(element.GetComponent<Text>()) + Fields(element.GetComponent<Image>()) + Fields(element.GetComponent<Button>()));
        for (int i = 0; i < element.childCount; i++)
        {
            ShowTree(element.GetChild(i), indent + "  ");
        }
    }

    static void ShowObject(GameObject go)
    {
        // A missing object prints nothing here, because Named has already reported it.
        if (go)
        {
            Console.WriteLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + ", position " + go.transform.position + ", rotation " + go.transform.rotation.eulerAngles + ", scale " + go.transform.localScale + ", parent " + Format(go.transform.parent));
            foreach (Component component in go.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                Console.WriteLine("  " + component.GetType().Name + ": " + Fields(component));
            }
        }
    }

    // A component's public fields and properties, below the engine's base classes.
    static string Fields(Component component)
    {
        if (component == null)
        {
            return "";
        }
        // Members declared on Component itself or on Object are left out, and indexers are skipped
        // because they need arguments.
        var values = component.GetType().GetFields().Where(f => !f.IsStatic && f.DeclaringType.IsSubclassOf(typeof(Component))).Select(f => f.Name + "=" + Format(f.GetValue(component)))
            .Concat(component.GetType().GetProperties().Where(p => p.DeclaringType.IsSubclassOf(typeof(Component)) && p.DeclaringType != typeof(Component) && p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Format(p.GetValue(component))));
        return string.Join(" ", values);
    }

    /// <summary>
    /// Destroyed Unity objects print as null and arrays print element by element. Numbers use the
    /// invariant culture, so 0.5 never prints as 0,5.
    /// </summary>
    static string Format(object value)
    {
        if (value is UnityEngine.Object)
        {
            return (UnityEngine.Object)value ? value.ToString() : "null";
        }
        if (value is Array)
        {
            return "[" + string.Join(", ", ((Array)value).Cast<object>().Select(Format)) + "]";
        }
        return value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture) : value == null ? "null" : value.ToString();
    }
}
