using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scenes, runs the stand-in engine and passes on a player's commands, a line each:
/// click PATH, type PATH TEXT, wait SECONDS, pause, resume, show, quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Run(1);
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (line.Trim() == "quit") break;
            try { Command(line.Trim()); }
            catch (Exception e) { Console.WriteLine("Exception: " + e.GetBaseException().Message); }
        }
        Engine.Send("OnApplicationQuit");
    }

    static void Command(string line)
    {
        string verb = line.Split(' ')[0], rest = line.Substring(verb.Length).Trim();
        switch (verb)
        {
            case "click":
                var target = Find(rest);
                if (target == null || !EventSystem.Tap(target)) Console.WriteLine("The tap did not land: " + rest);
                break;
            case "type":
                // The path is the longest start of the line that names an object; the rest is the text.
                var path = Enumerable.Range(1, rest.Length).Reverse().Where(i => i == rest.Length || rest[i] == ' ')
                    .Select(i => rest.Substring(0, i)).FirstOrDefault(p => Find(p)?.GetComponent<Text>() != null);
                if (path == null) Console.WriteLine("No text field at: " + rest);
                else Find(path).GetComponent<Text>().text = rest.Substring(path.Length).Trim();
                break;
            case "wait":
                Engine.Run(double.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "pause":
            case "resume":
                Engine.Send("OnApplicationPause", verb == "pause");
                break;
            case "show":
                foreach (var root in Engine.Roots.ToList()) Show(root.transform, root.name);
                break;
            default:
                Console.WriteLine("Commands: click PATH, type PATH TEXT, wait SECONDS, pause, resume, show, quit");
                break;
        }
    }

    /// <summary>The object at a path from the scene's root, such as Main Canvas/Main Screen/Play.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/', 2);
        var root = Engine.Roots.FirstOrDefault(r => r.name == names[0]);
        return names.Length == 1 || root == null ? root : root.transform.Find(names[1])?.gameObject;
    }

    /// <summary>A line for each active object: its path and what it shows.</summary>
    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeSelf) return;
        var line = path + ":";
        if (t.GetComponent<Text>() is Text text) line += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
        if (t.GetComponent<Image>() is { sprite: Sprite sprite })
            line += " sprite=" + (sprite.texture ? sprite.texture.width + "x" + sprite.texture.height + " picture" : sprite.name);
        if (t.GetComponent<CanvasGroup>() is CanvasGroup group)
            line += " alpha=" + Math.Round(group.alpha, 2).ToString(CultureInfo.InvariantCulture) + (group.interactable ? " interactable" : " inert");
        if (t.GetComponent<Button>() is Button button) line += button.interactable ? " button" : " button-off";
        if (t.GetComponent<Animator>() is { state: string state }) line += " played=" + state;
        Console.WriteLine(line);
        foreach (Transform child in t) Show(child, path + "/" + child.gameObject.name);
    }
}
