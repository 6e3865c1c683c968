using System;

// The start: the scene loads, then each line of standard input is what a person does; its end ends the program.
public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Host.Run(line);
        }
        Host.Quit();
    }
}
