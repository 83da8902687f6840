using System;
using System.IO;
using System.Text;

// One start of the game through the host, in a persistent-data folder of its own, with the console captured.
public sealed class Session : IDisposable
{
    public readonly string DataPath;
    public readonly GameHost Host;
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    public Session(string dataPath = null)
    {
        // With no path given, the session gets a fresh folder. Passing a path lets several starts
        // share one folder.
        DataPath = dataPath ?? Play.NewDataPath();
        Directory.CreateDirectory(DataPath);
        // The console is redirected before Boot so that Log holds the output of the boot as well.
        Console.SetOut(log);
        Host = GameHost.Boot(DataPath);
    }

    // The game's log so far.
    public string Log => log.ToString();

    // Runs host commands and returns what they printed.
    public string Do(params string[] commands)
    {
        StringBuilder sb = new StringBuilder();
        foreach (string command in commands)
        {
            // Each command's output is added as its own line.
            sb.AppendLine(Host.Run(command));
        }
        return sb.ToString();
    }

    public void Dispose()
    {
        // This restores the console that was in place before the session began.
        Console.SetOut(console);
    }
}
