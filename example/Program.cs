// Starts the game and reads the example's commands, one a line, until end of input or `quit`.
using System;

public static class Program
{
    public static void Main()
    {
        var Session = new Session();
        string Line;
        while ((Line = Console.ReadLine()) != null && Session.Run(Line))
        {
        }
    }
}
