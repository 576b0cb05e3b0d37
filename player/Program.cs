// The host's part of Unity's player: sets the device folders, registers the scenes, runs frames in
// real time and executes typed commands between frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        string data = null, scene = null, assets = null;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--scene") scene = args[++i];
            else if (args[i] == "--assets") assets = args[++i];
        }
        if (data == null)
        {
            Console.Error.WriteLine("usage: Player --data DIR [--scene reparse|stringtest|testcalculation|testpurchase|treeanalyzer] [--assets DIR]");
            return 2;
        }
        data = Path.GetFullPath(data);
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        // The folder holding Resources/: the shipped one, or (for the editor's tools) another.
        Application.dataPath = assets != null ? Path.GetFullPath(assets) : AppContext.BaseDirectory.TrimEnd('/', '\\');

        Scenes.Register();
        if (scene == null) SceneManager.LoadScene(0);
        else SceneManager.LoadScene(scene);

        var input = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) input.Add(line);
            input.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        var commands = new Commands();
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            while (commands.Ready)
            {
                if (input.TryTake(out string line)) commands.Run(line);
                else
                {
                    if (input.IsCompleted) commands.Run("quit");
                    break;
                }
            }
            if (commands.Quit) break;

            double now = clock.Elapsed.TotalSeconds;
            float dt = (float)Math.Min(now - last, 0.1);
            last = now;
            commands.BeforeFrame(dt);
            try { EngineLoop.Tick(dt); }
            catch (Exception e) { Console.Error.WriteLine(e); }
            if (EngineLoop.QuitRequested)
            {
                EngineLoop.SendApplicationQuit();
                break;
            }

            double rest = FrameTime - (clock.Elapsed.TotalSeconds - now);
            if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
        }
        Console.Out.Flush();
        return 0;
    }
}
