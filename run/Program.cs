using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game as a player runs it: saves under ~/.car-merge-race (or GAME_DATA), the player's
/// actions read from standard input one a line, what the engine logs printed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        if (string.IsNullOrEmpty(data))
        {
            data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".car-merge-race");
        }
        Directory.CreateDirectory(data);
        Application.logMessageReceived += (text, stack, type) =>
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
        Host.Start(data);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string answer = Host.Do(line);
            if (answer != "") Console.Write(answer.EndsWith("\n") ? answer : answer + "\n");
        }
        Host.Quit();
    }
}
