// The start: Unity loads scene 0 of the build and runs the player loop; this does the same here and
// reads the player's commands from standard input (see README.md).
using System;

public static class Program
{
    public static void Main()
    {
        Scenes.Boot();
        Commands.Run(Console.In, Console.Out);
    }
}
