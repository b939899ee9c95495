// Stand-in for an SMTP server: the mailbox. Each message gets a folder of its own under the mail
// folder, named by its arrival (yyyyMMdd-HHmmss-fff-N), holding message.eml (the message as
// received), envelope.txt (the MAIL FROM and RCPT TO addresses, one a line: "from: ..." then
// "to: ...") and each attachment decoded under its own file name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace SmtpStandIn
{
    public class MailFolder
    {
        private readonly string root;
        private int count;

        public MailFolder(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        /// <summary>
        /// Writes the message and returns its folder.
        /// </summary>
        public string Save(string from, List<string> recipients, string message)
        {
            int number = Interlocked.Increment(ref this.count);
            string folder = Path.Combine(this.root, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + number);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "message.eml"), message, Encoding.Latin1);

            StringBuilder envelope = new StringBuilder();
            envelope.Append("from: ").Append(from).Append('\n');
            foreach (string recipient in recipients)
            {
                envelope.Append("to: ").Append(recipient).Append('\n');
            }
            File.WriteAllText(Path.Combine(folder, "envelope.txt"), envelope.ToString());

            foreach (MimePart attachment in MimePart.Parse(message).Attachments())
            {
                File.WriteAllBytes(Path.Combine(folder, Path.GetFileName(attachment.FileName)), attachment.DecodeBody());
            }
            return folder;
        }
    }
}
