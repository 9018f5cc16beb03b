// Stand-in for the game's web backend, as a program: `dotnet run --project stubs/GameServer -- [PORT]`
// (default 8311, the port stubs/hosts.txt points the game's hosts at). Runs until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8311;
            var server = new BackendServer { Log = Console.Out };
            server.Start(port);
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            done.Wait();
            server.Stop();
        }
    }
}
