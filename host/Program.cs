// The example program: starts the game and reads one command a line from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Game.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Commands.Run(line)) break;
    }
}
