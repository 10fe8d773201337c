// Stand-in host: the console in place of the phone's screen. Reads commands from standard input
// (one a line; works piped) and prints the screen after each; ends at EOF or `quit`.
using System;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (var host = new Host())
            {
                Console.Write(host.Start());
                if (host.HasQuit)
                {
                    return 1;
                }

                bool echo = Console.IsInputRedirected;
                string line;
                while (!host.HasQuit && (line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                    {
                        continue;
                    }

                    if (echo)
                    {
                        Console.WriteLine("> " + line);
                    }

                    Console.Write(host.Do(line));
                }
            }

            return 0;
        }
    }
}
