using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part (builds the scenes, loads "MainMenu") then reads the player's
/// commands from standard input, one a line, and prints what they show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadLevel("MainMenu");
        Engine.Step();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            string output = Commands.Execute(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        if (Engine.quitRequested)
        {
            Console.WriteLine("Au revoir.");
        }
    }
}
