using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the editor's part. It registers scene 0, loads it, then reads lines from standard input:
/// "&lt;frames&gt; [KEY ...]" holds those keys for that many frames and runs one more frame with them released;
/// "menu &lt;NAME&gt;" runs a [ContextMenu("NAME")] method of the scene's components. The screen is printed as
/// text after each line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.Write(Screen());
        }
    }

    public static void Start()
    {
        Host.scenes.Clear();
        Host.scenes.Add(Scene0.Build);
        Host.Start(0);
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "menu")
        {
            foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (method.GetCustomAttribute<ContextMenu>()?.menuItem == words[1]) method.Invoke(behaviour, null);
            return;
        }
        Input.keys.Clear();
        for (int i = 1; i < words.Length; i++)
        {
            if (!Enum.TryParse(words[i], true, out KeyCode key)) { Console.WriteLine("unknown key " + words[i]); return; }
            Input.keys.Add(key);
        }
        if (words.Length == 0 || !int.TryParse(words[0], out int frames))
        {
            Console.WriteLine("type '<frames> [KEY ...]' or 'menu <NAME>'");
            return;
        }
        for (int i = 0; i < frames && !Host.quit; i++) Host.Frame();
        Input.keys.Clear();
        if (!Host.quit) Host.Frame();
    }

    /// <summary>The time, every active text, and where the players and items are.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder("-- " + Time.time.ToString("F2") + " s\n");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            screen.AppendLine(text.gameObject.name + ": " + text.text);
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
            screen.AppendLine(player.name + " " + player.transform.position);
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item"))
            screen.AppendLine(item.name + " " + item.GetComponent<Item>().spine.skeleton.Skin?.Name + " " + item.transform.position);
        return screen.ToString();
    }
}
