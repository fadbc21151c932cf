// Starts the game at the loading scene (or, with the argument "joysticks", at the joystick
// scene) and runs one command a line from standard input until quit or the end of the input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Player.Start(args.Length > 0 && args[0] == "joysticks" ? Scenes.Joysticks : Scenes.Loading);
        string line;
        while (!Player.Quitting && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            Player.Execute(line);
        }
        if (!Player.Quitting)
            Player.Execute("quit");
        return 0;
    }
}
