using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads the scene, then reads one command a line from standard input and feeds it to
/// the engine as a player would: tap X Y, tap NAME, drag X1 Y1 X2 Y2, key NAME, wait SECONDS.
/// After each command it prints what is on the screen. It ends at the end of input or when the
/// application quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scene.Load();
        Engine.Frame();
        PrintScreen();

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException)
            {
                Console.WriteLine("? " + e.Message);
                continue;
            }
            PrintScreen();
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap" when words.Length == 3:
                Engine.Tap(new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "tap":
                GameObject target = Scene.Find(words[1]) ?? throw new ArgumentException("nothing called " + words[1]);
                Engine.Tap(Scene.PointOf(target));
                break;
            case "drag":
                Engine.Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])), 0.3f);
                break;
            case "key":
                Engine.Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                Engine.Run(Number(words[1]));
                break;
            default:
                throw new FormatException("commands: tap X Y | tap NAME | drag X1 Y1 X2 Y2 | key NAME | wait SECONDS");
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>The texts, buttons and sliders that show, the light, and the 3D objects with colliders each camera sees.</summary>
    static void PrintScreen()
    {
        GameObject[] active = Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
        var texts = active.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.color.a > 0 && Scene.OnScreen(Depth(t.transform.position)));
        Console.WriteLine("  texts: " + string.Join(", ", texts.Select(t => $"{t.name} \"{t.text}\"")));
        var buttons = active.Where(g => (g.GetComponent<Button>() != null || g.GetComponent<Slider>() != null) && g.GetComponent<Graphic>().color.a > 0 && Scene.OnScreen(Depth(g.transform.position)));
        Console.WriteLine("  buttons: " + string.Join(", ", buttons.Select(g => $"{g.name}{Value(g)} {(Vector2)g.transform.position}")));
        Console.WriteLine("  light: " + RenderSettings.ambientLight);
        foreach (Camera camera in Scene.Cameras())
        {
            var seen = active.Where(g => g.GetComponent<BoxCollider>() != null)
                             .Select(g => (g, p: camera.WorldToScreenPoint(g.transform.position))).Where(s => Scene.OnScreen(s.p))
                             .Select(s => s.g.name + Label(s.g) + " " + (Vector2)s.p);
            Console.WriteLine($"  {camera.name} (viewport x {camera.rect.x:0.##}) sees: " + string.Join(", ", seen));
        }
    }

    /// <summary>A slider's value.</summary>
    static string Value(GameObject g)
    {
        Slider slider = g.GetComponent<Slider>();
        return slider == null ? "" : $" {slider.value:0.##}";
    }

    static Vector3 Depth(Vector3 uiPosition) => new Vector3(uiPosition.x, uiPosition.y, 1);

    /// <summary>The text of a TextMesh on the object or below it, such as a price.</summary>
    static string Label(GameObject g)
    {
        TextMesh mesh = g.GetComponentInChildren<TextMesh>();
        return mesh == null ? "" : $" \"{mesh.text}\"";
    }
}
