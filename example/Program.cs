/*
 * Boots the game into the folder named by the first argument, or a temp game_data folder, prints
 * the scene, then runs each console line as a command until quit or end of input.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Boot(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game_data"));
        Host.WaitForMain();
        Console.Write(Host.Command("show"));
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Host.Command(line);
            if (output != "")
                Console.WriteLine(output);
        }
    }
}
