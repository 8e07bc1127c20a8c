// Starts the game at its Common scene and reads commands, one a line, from standard input.
// Options: --seed N (Random.InitState), --data DIR (where PlayerPrefs and captures go).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        int seed = 1;
        string data = Path.Combine(Environment.CurrentDirectory, "data");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            else if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
        }

        Host.Boot(data, seed);
        Host.Wait(2f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Host.Execute(line)) return 0;
        }
        UnityEngine.Application.Quit();
        return 0;
    }
}
