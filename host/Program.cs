// The host: `dotnet run --project host [-- NAME]` opens the title screens (or scene/room class NAME)
// and plays the commands read from standard input.
using System;

public static class Program
{
    public static void Main(string[] Args)
    {
        GameHost.Install(GameHost.DefaultDataPath());
        GameHost.Open(Args.Length > 0 ? Args[0] : null);
        GameHost.Run(Console.In);
    }
}
