// Stand-in for the game's data server: command-line entry point.
// Usage: DataServer [dataDir (default ./data)] [port (default 8080)]
using System;
using System.IO;
using System.Threading;

namespace DataServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "data");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
            port = DataServer.Start(dir, port);
            Console.WriteLine("Data server listening on http://127.0.0.1:" + port + " (data: " + Path.GetFullPath(dir) + ")");

            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            var reader = new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true };
            reader.Start();
            done.WaitOne();
            DataServer.Stop();
            return 0;
        }
    }
}
