using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace Common
{
    /// <summary>
    /// Sends e-mail through the configured SMTP server.
    /// </summary>
    public class EmailClient
    {
        public string Server { get; set; }

        public int Port { get; set; }

        public string Domain { get; set; }

        public bool EnableSsl { get; set; }

        public string FromAddress { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool UseDefaultCredentials { get; set; }

        /// <summary>Recipients separated by commas.</summary>
        public string Recipients { get; set; }

        /// <summary>Subject used when SendEmail is given none.</summary>
        public string SubjectLine { get; set; }

        /// <summary>
        /// Sends the message. Returns an empty string when it was handed to the server, else why
        /// it could not be built (e.g. a malformed address); SMTP failures throw SmtpException.
        /// </summary>
        public string SendEmail(string subject, string body, bool isBodyHtml, List<Attachment> attachments)
        {
            using (MailMessage message = new MailMessage())
            {
                try
                {
                    message.From = new MailAddress(this.FromAddress);
                    message.To.Add(this.Recipients);
                }
                catch (Exception ex) when (ex is FormatException || ex is ArgumentException)
                {
                    return ex.Message;
                }

                message.Subject = string.IsNullOrEmpty(subject) ? this.SubjectLine : subject;
                message.Body = body;
                message.IsBodyHtml = isBodyHtml;
                if (attachments != null)
                {
                    foreach (Attachment attachment in attachments)
                    {
                        message.Attachments.Add(attachment);
                    }
                }

                using (SmtpClient client = new SmtpClient(this.Server, this.Port))
                {
                    client.EnableSsl = this.EnableSsl;
                    client.UseDefaultCredentials = this.UseDefaultCredentials;
                    if (!this.UseDefaultCredentials && !string.IsNullOrEmpty(this.Username))
                    {
                        client.Credentials = new NetworkCredential(this.Username, this.Password, this.Domain);
                    }

                    client.Send(message);
                }

                // The caller owns the attachments (and their streams).
                message.Attachments.Clear();
            }

            return string.Empty;
        }
    }
}
