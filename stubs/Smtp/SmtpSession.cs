// Stand-in for an SMTP server: one client connection. It speaks the commands a mail client sends
// for plain delivery (HELO/EHLO, MAIL FROM, RCPT TO, DATA, RSET, NOOP, QUIT) and hands each message
// to the mail folder. It offers no authentication and no TLS; other commands get 502.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SmtpStandIn
{
    public class SmtpSession
    {
        private readonly TcpClient client;
        private readonly MailFolder mailFolder;
        private string from;
        private readonly List<string> recipients = new List<string>();

        public SmtpSession(TcpClient client, MailFolder mailFolder)
        {
            this.client = client;
            this.mailFolder = mailFolder;
        }

        public void Run()
        {
            using (this.client)
            using (NetworkStream stream = this.client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.Latin1);
                StreamWriter writer = new StreamWriter(stream, Encoding.Latin1) { NewLine = "\r\n", AutoFlush = true };
                writer.WriteLine("220 127.0.0.1 SMTP stand-in ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Split(' ')[0].ToUpperInvariant();
                    switch (verb)
                    {
                        case "HELO":
                            writer.WriteLine("250 127.0.0.1");
                            break;
                        case "EHLO":
                            writer.WriteLine("250-127.0.0.1");
                            // Only 8BITMIME is advertised, so a client sees no SIZE, PIPELINING,
                            // STARTTLS or AUTH in the EHLO reply.
                            writer.WriteLine("250 8BITMIME");
                            break;
                        case "MAIL":
                            this.from = Address(line);
                            this.recipients.Clear();
                            writer.WriteLine("250 OK");
                            break;
                        case "RCPT":
                            if (this.from == null)
                            {
                                writer.WriteLine("503 MAIL first");
                                break;
                            }
                            this.recipients.Add(Address(line));
                            writer.WriteLine("250 OK");
                            break;
                        case "DATA":
                            if (this.recipients.Count == 0)
                            {
                                writer.WriteLine("554 no valid recipients");
                                break;
                            }
                            writer.WriteLine("354 end data with <CR><LF>.<CR><LF>");
                            string folder = this.mailFolder.Save(this.from, this.recipients, ReadData(reader));
                            this.from = null;
                            this.recipients.Clear();
                            writer.WriteLine("250 OK queued as " + Path.GetFileName(folder));
                            break;
                        case "RSET":
                            this.from = null;
                            this.recipients.Clear();
                            writer.WriteLine("250 OK");
                            break;
                        case "NOOP":
                            writer.WriteLine("250 OK");
                            break;
                        case "QUIT":
                            writer.WriteLine("221 bye");
                            return;
                        default:
                            writer.WriteLine("502 command not implemented");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The address inside the angle brackets of "MAIL FROM:&lt;a@b&gt;" or "RCPT TO:&lt;a@b&gt;".
        /// </summary>
        private static string Address(string line)
        {
            int start = line.IndexOf('<');
            int end = line.IndexOf('>', start + 1);
            if (start >= 0 && end > start)
            {
                return line.Substring(start + 1, end - start - 1);
            }
            return line.Substring(line.IndexOf(':') + 1).Trim();
        }

        /// <summary>
        /// Reads the message up to the line with a single dot, undoing the dot-stuffing.
        /// </summary>
        private static string ReadData(StreamReader reader)
        {
            StringBuilder data = new StringBuilder();
            string line;
            while ((line = reader.ReadLine()) != null && line != ".")
            {
                // Only a line that starts with two dots loses its first dot. RFC 5321 removes the
                // leading dot of any line that begins with one and has more characters, so a line
                // such as ".x" keeps its dot here.
                data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
            }
            return data.ToString();
        }
    }
}
