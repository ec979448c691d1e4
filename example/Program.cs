using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: does the host's part. It builds the first scene, then runs frames and reads a
    /// command a line from standard input until it ends.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Start();
            var commands = new Commands(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line.Trim());
                commands.Run(line);
            }
        }
    }
}
