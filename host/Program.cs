// Entry point: `dotnet run --project host [commands.txt]` boots the game and reads one command a line
// from the file or from standard input: wait SECONDS, click PATH, drag PATH PATH, type PATH TEXT|OPTION|NUMBER, key ACTION, screen [PATH], quit.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        GameHost host = GameHost.Boot();
        string line;
        while (!host.HasQuit && (line = input.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string output = host.Run(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
        return 0;
    }
}
