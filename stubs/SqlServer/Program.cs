// Stand-in for SQL Server (a small TDS listener that runs the project's T-SQL on SQLite), not SQL Server.
// Usage: dotnet run --project stubs/SqlServer -- [--port 1433] [--data run/db] [--host 127.0.0.1] [--verbose]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 1433;
            string data = "db";
            string host = "127.0.0.1";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--data": data = args[++i]; break;
                    case "--host": host = args[++i]; break;
                    case "--verbose": Engine.Verbose = true; break;
                    case "-h": case "--help":
                        Console.WriteLine("SQL Server stand-in: a TDS listener that runs T-SQL on SQLite (one file per catalog).");
                        Console.WriteLine("  --port N      port to listen on (default 1433)");
                        Console.WriteLine("  --data DIR    folder of the database files (default ./db)");
                        Console.WriteLine("  --host ADDR   address to listen on (default 127.0.0.1)");
                        Console.WriteLine("  --verbose     log every translated statement to stderr");
                        return 0;
                    default:
                        Console.Error.WriteLine("unknown argument: " + args[i]);
                        return 2;
                }
            }
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            data = Path.GetFullPath(data);
            Directory.CreateDirectory(data);
            var listener = new TcpListener(IPAddress.Parse(host), port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Console.WriteLine("SQL Server stand-in (TDS on SQLite) listening on " + host + ":" + port + ", data in " + data);
            Console.Out.Flush();
            while (true)
            {
                var c = listener.AcceptTcpClient();
                var s = new Session(c, data);
                new Thread(s.Run) { IsBackground = true, Name = "tds-session" }.Start();
            }
        }
    }
}
