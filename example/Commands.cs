using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands: load a scene, press a button, set what the game's other scripts would set,
/// run frames, and print the screen.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            switch (words[0])
            {
                case "load":
                    SceneManager.LoadScene(words[1]);
                    Engine.RunFrame();
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "set":
                    Set(words[1], words[2]);
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: load SCENE, click METHOD, set NAME VALUE, wait SECONDS, show");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("cannot read: " + line);
        }
    }

    /// <summary>
    /// Runs frames for that many seconds at time scale 1, so a frozen game still gets its frames.
    /// </summary>
    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.frameStep); i++)
        {
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// Calls a button's On Click: the public method with no arguments on the first active component
    /// that has one of that name.
    /// </summary>
    static void Click(string method)
    {
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
            if (m == null) continue;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
            return;
        }
        Console.WriteLine("no button calls " + method);
    }

    /// <summary>
    /// Sets GameConstantLocal.FIELD, TYPE.FIELD of an active component, or PlayerPrefs.KEY.
    /// </summary>
    static void Set(string name, string value)
    {
        string[] parts = name.Split('.', 2);
        if (parts[0] == "PlayerPrefs")
        {
            if (int.TryParse(value, out int i)) PlayerPrefs.SetInt(parts[1], i);
            else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(parts[1], f);
            else PlayerPrefs.SetString(parts[1], value);
            return;
        }
        object target = Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        Type type = parts[0] == nameof(GameConstantLocal) ? typeof(GameConstantLocal) : target?.GetType();
        FieldInfo field = type?.GetField(parts[1]);
        if (field == null)
        {
            Console.WriteLine("nothing active is called " + name);
            return;
        }
        field.SetValue(target, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Prints the active scene and its active objects, a line each, with what their components show,
    /// then the saved prefs.
    /// </summary>
    static void Show()
    {
        Console.Write("scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale);
        // An object's Transform comes first among its components, so it starts the object's line.
        foreach (Component c in Object.FindObjectsOfType<Component>())
        {
            Console.Write(c is Transform t ? Environment.NewLine + Path(t) + Position(t) : " | " + Describe(c));
        }
        Console.WriteLine();
        Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.all.OrderBy(p => p.Key).Select(p => p.Key + " " + p.Value)));
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static string Position(Transform t) => t.position.x == 0 && t.position.y == 0 && t.position.z == 0 ? "" : " at " + t.position;

    static string Describe(Component c)
    {
        switch (c)
        {
            case Text text:
                return "\"" + text.text + "\"" + (text.color.Equals(Color.white) ? "" : " " + text.color);
            case Image image:
                return "fill " + image.fillAmount + ", alpha " + image.color.a;
            case Slider slider:
                return "slider " + slider.value;
            case AudioSource audio:
                return audio.isPlaying ? "playing" : "silent";
            case Animator animator:
                return "animator " + (animator.enabled ? "on" : "off");
        }
        // The game's and the kit's components: their plain public fields.
        var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string));
        return (c.GetType().Name + " " + string.Join(", ", fields.Select(f => f.Name + " " + f.GetValue(c)))).Trim();
    }
}
