using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

// Runs the built player as a user would: a data folder, typed commands on standard input, what it
// printed on standard output.
public static class PlayerRun
{
    // The first start, from scene 0 through the intro and the knob to the accepted connection.
    public const string FirstStart = "wait 19\nclick Knob\nwait 30\nclick Accept connection\nwait 15\n";

    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // With log, the game's log (standard error) is gathered there too.
    public static string Run(string data, string commands, string extraArgs = "", StringBuilder log = null)
    {
        string player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
        var info = new ProcessStartInfo("dotnet", $"\"{player}\" --data \"{data}\" {extraArgs}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        using var process = Process.Start(info);
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) log?.AppendLine(e.Data); };
        process.BeginErrorReadLine();
        process.StandardInput.Write(commands.EndsWith("\n") ? commands : commands + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit(600000);
        if (log != null) process.WaitForExit();
        return output;
    }

    // The blocks printed by each `screen` command, in order.
    public static List<string> Screens(string output)
    {
        return output.Split("--- screen").Skip(1).Select(s => s.Split("\n---")[0]).ToList();
    }
}
