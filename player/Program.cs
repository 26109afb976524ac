// The console player: starts the game on scene "menu" and plays typed commands, one a line.
using System;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        UnityEngine.Engine.Start("menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Console.Write(Commands.Run(line));
        }
    }
}
