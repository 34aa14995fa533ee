// Stand-in for the game's PHP server: the console program. Usage: GameServer [port] (default 5080). Prints the URL
// (the value for the GAME_SERVER setting), logs each request, and runs until standard input closes or Ctrl-C; a line
// "ahead <days>" on its input runs its clock that many days ahead, and "mail ..." gives a player a mail (Mail).
using System;
using System.Linq;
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
                            else if (line.StartsWith("mail ")) Mail(server, line);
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

        // "mail <userID> <id>:<count>,... <title> | <content>": a mail of those rewards to that player.
        static void Mail(Server server, string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                string[][] rewards = parts[2].Split(',').Select(r => r.Split(':')).ToArray();
                string[] text = parts[3].Split(new[] { '|' }, 2);
                int id = server.GiveMail(parts[1], rewards.Select(r => int.Parse(r[0])).ToArray(), rewards.Select(r => int.Parse(r[1])).ToArray(),
                    text[0].Trim(), text.Length > 1 ? text[1].Trim() : "");
                Console.WriteLine("mail " + id + " to " + parts[1]);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("usage: mail <userID> <id>:<count>,... <title> | <content>");
            }
        }
    }
}
