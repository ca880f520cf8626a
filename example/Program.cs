// The example: plays the game in a console. Usage: dotnet run --project example -- [vsAI|FFA|TDM|CTF] < commands
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? Enum.Parse<gameModes>(args[0], true) : gameModes.vsAI);
        Console.WriteLine("Type 'help' for the commands.");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Host.Command(line);
            Console.WriteLine("---- t = " + UnityEngine.Time.time.ToString("F2") + " s");
            foreach (string shown in Host.Screen())
            {
                Console.WriteLine(shown);
            }
        }
    }
}
