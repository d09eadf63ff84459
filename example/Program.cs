// The host's part that Unity's player would do: registers both scenes, loads the menu, steps frames
// in real time and takes typed commands from standard input, printing the screen after each.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static double last;

    static void Frame()
    {
        double now = clock.Elapsed.TotalSeconds;
        EngineHost.Step((float)(now - last));
        last = now;
    }

    /// <summary>The save folder is the first argument, else one outside the repository.</summary>
    public static void Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "clicker-game-saves");
        Scenes.Register();
        SceneManager.LoadScene(0);
        Frame();
        Frame();
        Console.Write(Host.Screen());

        BlockingCollection<string> input = new BlockingCollection<string>();
        new Thread(() =>
        {
            for (string typed; (typed = Console.ReadLine()) != null;) input.Add(typed);
            input.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (!input.IsCompleted)
        {
            Frame();
            if (!input.TryTake(out string line, 30)) continue;
            Console.WriteLine("> " + line);
            if (line.Trim() == "quit") break;
            if (line.StartsWith("wait ") && double.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                for (double until = clock.Elapsed.TotalSeconds + seconds; clock.Elapsed.TotalSeconds < until; Frame()) Thread.Sleep(30);
            else
                Host.Command(line);
            Frame();
            Frame();
            Console.Write(Host.Screen());
        }
        // As Unity does on exit.
        PlayerPrefs.Save();
    }
}
