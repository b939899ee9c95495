using System;
using System.Diagnostics;
using System.IO;

namespace LocksmithTests
{
    /// <summary>
    /// Builds and starts the SMTP stand-in (stubs/Smtp) on a free port with a new mail folder, as
    /// SqlServerFixture starts the SQL Server stand-in, and stops it when the tests are done.
    /// </summary>
    public sealed class SmtpFixture : IDisposable
    {
        private readonly Process server;
        private readonly string folder;

        public SmtpFixture()
        {
            this.folder = Path.Combine(Path.GetTempPath(), "locksmith-smtp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.folder);
            string output = Path.Combine(this.folder, "server");
            SqlServerFixture.Run("build \"" + Path.Combine(SqlServerFixture.FindRoot(), "stubs", "Smtp", "Smtp.csproj") + "\" -nologo -v q -o \"" + output + "\"");

            this.Port = SqlServerFixture.FreePort();
            this.MailFolder = Path.Combine(this.folder, "mail");
            this.server = Process.Start(SqlServerFixture.DotNet("\"" + Path.Combine(output, "Smtp.dll") + "\" --port " + this.Port + " --folder \"" + this.MailFolder + "\""));
            string line = this.server.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("listening"))
            {
                throw new InvalidOperationException("SMTP stand-in did not start: " + line + this.server.StandardError.ReadToEnd());
            }
        }

        public int Port { get; private set; }

        /// <summary>The folder the stand-in writes each message to, one sub-folder a message.</summary>
        public string MailFolder { get; private set; }

        public void Dispose()
        {
            if (!this.server.HasExited)
            {
                this.server.Kill();
            }
            this.server.WaitForExit();
            Directory.Delete(this.folder, true);
        }
    }
}
