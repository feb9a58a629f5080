// Stand-in for the Vibeman vibration device's driver: prints each message line it gets, ends at end of input.
using System;

static class Program
{
    static void Main()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("Vibeman: " + line);
        }
    }
}
