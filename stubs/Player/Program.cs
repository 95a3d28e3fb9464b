// The host's start: the data server stand-in on a loopback port (reached through http_proxy and
// https_proxy, so that no request leaves the machine), then the game from scene 0, then commands
// from standard input until it ends.
using System;
using System.IO;
using DataServerStandIn;

namespace GamePlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            DataServer.Start(Tables.DataDirectory());
            Environment.SetEnvironmentVariable("http_proxy", DataServer.ProxyUrl);
            Environment.SetEnvironmentVariable("https_proxy", DataServer.ProxyUrl);
            Host host = new Host(null);
            string line;
            while ((line = Console.ReadLine()) != null)
                foreach (string output in host.Execute(line))
                    Console.WriteLine(output);
            host.Stop();
            return 0;
        }
    }
}
