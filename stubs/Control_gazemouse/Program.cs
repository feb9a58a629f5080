// Stand-in for Control_gazemouse, the gaze-mouse control program: reads no input, says it ran and ends.
using System;

static class Program
{
    static void Main()
    {
        Console.WriteLine("Control_gazemouse: ran");
    }
}
