// The device: a console stand-in for the phone. It starts the app as Android does, then reads one
// command a line (link URL, tap N, click ID, back, start CLASS, screen) and prints the screen after each.
using System;
using System.Reflection;
using stubs;

class Program
{
    static void Main()
    {
        Console.Write(Host.Start(Assembly.Load("evnelor")));
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim() != "") Console.Write("> " + line.Trim() + "\n" + Host.Command(line));
    }
}
