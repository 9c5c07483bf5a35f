// The host's part: loads the scene and plays it from commands typed on standard input, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Start(args.Contains("--editor"), Path.GetFullPath("playerprefs.txt"), Environment.TickCount);
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) Command(line);
        // The engine writes the prefs when the application ends.
        PlayerPrefs.Save();
    }

    /// <summary>Sets the application up as a player on this machine, or as the editor would, and loads the scene.</summary>
    public static void Start(bool editor, string prefsPath, int seed)
    {
        Host.Reset();
        Application.isEditor = editor;
        var os = OperatingSystem.IsWindows() ? "Windows" : OperatingSystem.IsMacOS() ? "OSX" : "Linux";
        Application.platform = Enum.Parse<RuntimePlatform>(os + (editor ? "Editor" : "Player"));
        Application.dataPath = editor ? Path.GetFullPath("Assets") : Path.Combine(AppContext.BaseDirectory, "Example_Data");
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify));
        PlayerPrefs.path = prefsPath;
        UnityEngine.Random.InitState(seed);
        Scene.Load();
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                for (int frames = (int)Math.Round(Number(1) / Time.deltaTime); frames > 0 && !Host.quit; frames--) Host.Frame();
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(1), Screen.height - Number(2), 0);
                break;
            case "down":
            case "up":
                Input.mouseButton = words[0] == "down";
                break;
            case "axis":
                Input.axes[words[1]] = Number(2);
                break;
            case "button":
                Input.buttons[words[1]] = words[2] == "1";
                break;
            case "screen":
                Screen.SetResolution((int)Number(1), (int)Number(2), false);
                break;
            case "capture":
                ScreenCapture.Capture((int)Number(1));
                break;
            case "show":
                Show();
                break;
            default:
                Console.Error.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>This frame's GUI records, then each scene object's name, position and screen point from the top left.</summary>
    static void Show()
    {
        foreach (var record in GUI.records) Console.WriteLine("gui " + record);
        var camera = Camera.main;
        foreach (var o in Host.Live())
        {
            var v = camera.WorldToViewportPoint(o.transform.position);
            float x = (camera.rect.x + v.x * camera.rect.width) * Screen.width, y = (1 - camera.rect.y - v.y * camera.rect.height) * Screen.height;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "object {0} at {1} screen {2}", o.name, o.transform.position,
                v.z > 0 ? $"({x:F0}, {y:F0})" : "behind the camera"));
        }
    }
}
