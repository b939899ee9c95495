// Stand-in for Microsoft SQL Server: the program. It listens for TDS clients on 127.0.0.1 and keeps
// the data in a SQLite file.
//   SqlServer --port 14330 --db /tmp/data.db [--script schema.sql]
// The script (T-SQL, batches separated by GO lines) runs once before listening starts.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            string databasePath = null;
            string scriptPath = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--db": databasePath = args[i + 1]; break;
                    case "--script": scriptPath = args[i + 1]; break;
                }
            }
            if (port == 0 || databasePath == null)
            {
                Console.Error.WriteLine("usage: SqlServer --port PORT --db FILE [--script FILE]");
                return 2;
            }

            // varchar parameters arrive in code page 1252, the collation this server announces.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var database = new Database(databasePath);
            if (scriptPath != null)
            {
                try
                {
                    database.RunScript(File.ReadAllText(scriptPath));
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("script " + scriptPath + " failed: " + e.Message);
                    return 1;
                }
            }

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                var session = new TdsSession(client.GetStream(), database);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }
}
