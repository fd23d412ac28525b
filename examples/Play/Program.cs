// The start: `dotnet run --project examples/Play [-- --data DIR]`, then typed commands (or a file of them
// on standard input). The game's log is printed as it comes.
using System;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int data = Array.IndexOf(args, "--data");
            Host host = new Host(data >= 0 && data + 1 < args.Length ? args[data + 1] : "play-data", Console.Out);
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!host.Execute(line))
                {
                    break;
                }
            }
            host.Stop();
        }
    }
}
