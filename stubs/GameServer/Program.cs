// Stand-in for the game's PHP server: the console program. Usage: GameServer [port] (default 5080). Prints the URL
// (the value for the GAME_SERVER setting), logs each request, and runs until standard input closes or Ctrl-C; a line
// "ahead <days>" on its input runs its clock that many days ahead.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("usage: GameServer [port]   (default 5080; 0 = a free port)");
                return 2;
            }
            using (var stop = new ManualResetEventSlim())
            using (Server server = Server.Start(port))
            {
                server.Log = line => Console.WriteLine(line);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { stop.Set(); } catch (ObjectDisposedException) { } };
                var stdin = new Thread(() =>
                {
                    // A line "ahead <days>" runs the server's clock that many days ahead (time passing on it).
                    try
                    {
                        string line;
                        while ((line = Console.In.ReadLine()) != null)
                            if (line.StartsWith("ahead ")) server.Ahead = TimeSpan.FromDays(double.Parse(line.Substring(6)));
                    }
                    catch (Exception) { }
                    stop.Set();
                }) { IsBackground = true };
                stdin.Start();
                Console.WriteLine(server.Url);
                stop.Wait();
            }
            return 0;
        }
    }
}
