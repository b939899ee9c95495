// Stand-in for an SMTP server: the program. It accepts mail on 127.0.0.1 and writes each message
// to a folder of its own under the mail folder (see MailFolder.cs).
//   Smtp --port 2525 --folder /tmp/mail
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SmtpStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            string folder = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(args[i + 1]);
                        break;
                    case "--folder":
                        folder = args[i + 1];
                        break;
                }
            }

            if (port == 0 || folder == null)
            {
                Console.Error.WriteLine("usage: Smtp --port PORT --folder MAILFOLDER");
                return 2;
            }

            MailFolder mailFolder = new MailFolder(folder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => new SmtpSession(client, mailFolder).Run());
                thread.IsBackground = true;
                thread.Start();
            }
        }
    }
}
