using System;
using System.IO;

/// <summary>
/// Starts the game on its Home tab and reads one command a line from standard input, or from the
/// file given as argument. "--data DIR" picks the game's data folder (default: data/ beside the
/// program).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(AppContext.BaseDirectory, "data");
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else script = args[i];
        }
        Console.WriteLine("Data folder: " + Path.GetFullPath(data));
        Scene.Build(data);
        Commands.Execute("wait 0.1");
        Console.WriteLine(Commands.Help);
        TextReader input = script == null ? Console.In : File.OpenText(script);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit" || line == "exit") break;
            if (script != null) Console.WriteLine("> " + line);
            string result = Commands.Execute(line);
            if (result.Length > 0) Console.WriteLine(result);
        }
        Commands.Execute("wait 0");
        return 0;
    }
}
