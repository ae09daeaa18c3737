// The start: `dotnet run --project host [-- --debug]`, then one command a line on standard input (see README.md).
using System;
using System.Linq;

namespace Host
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.Write(GameHost.Start(args.Contains("--debug")));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                Console.Write(GameHost.Run(line));
        }
    }
}
