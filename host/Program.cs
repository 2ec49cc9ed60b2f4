// The start: plays the engine player's part. Commands on standard input, one a line; the screen on standard output.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var session = new Session(args);
            Console.Write(session.Output());
            string line;
            while (!session.Ended && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line);
                Console.Write(session.Run(line));
            }
            session.Quit();
            return 0;
        }
    }
}
