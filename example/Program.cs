// Starts the game as the engine would: reads commands from standard input, one a line, and
// prints what the last frame drew after each. The Quit button or the end of input ends it.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host host = args.Length == 2 ? new Host(int.Parse(args[0]), int.Parse(args[1])) : new Host();
        host.realTime = true;
        Console.Write(host.Run("wait 0"));
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            Console.Write(host.Run(line));
    }
}
