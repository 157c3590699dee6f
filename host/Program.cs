// The host example: does the engine's part. It starts the game at MainMenu (or the scene named as its
// argument) and reads the commands of ../shared/DESIGN.md from standard input, one a line.
using System;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var session = new Session(args.Length > 0 ? args[0] : "MainMenu");
            string line;
            while (!session.Ended && (line = Console.ReadLine()) != null) session.Run(line);
        }
    }
}
