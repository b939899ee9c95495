/*
 * Provides the database shared by every test class in the "Database" collection, plus the process
 * helpers SmtpFixture also uses. The constructor builds the stub server project with dotnet,
 * starts it on a free loopback port with a SQLite file and the schema script, and waits for it to
 * print "listening". It then sets the global connection string that DBSession and the tests'
 * SqlConnection use. Dispose stops the test host before killing the server and deleting the
 * temporary folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Common;
using Xunit;

namespace LocksmithTests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) on a free port with a new SQLite file and
    /// the schema of src/Database, points DataConstants.DBConnectionString at it, and stops it
    /// when the tests of the "Database" collection are done.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        /// <summary>
        /// The running stub server process, killed in Dispose.
        /// </summary>
        private readonly Process server;
        /// <summary>
        /// Temporary folder holding the built server, the database file, and anything else created
        /// under it; deleted with its contents in Dispose.
        /// </summary>
        private readonly string folder;

        public SqlServerFixture()
        {
            string root = FindRoot();
            this.folder = Path.Combine(Path.GetTempPath(), "locksmith-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.folder);
            string output = Path.Combine(this.folder, "server");
            Run("build \"" + Path.Combine(root, "stubs", "SqlServer", "SqlServer.csproj") + "\" -nologo -v q -o \"" + output + "\"");

            int port = FreePort();
            this.server = Process.Start(DotNet("\"" + Path.Combine(output, "SqlServer.dll") + "\" --port " + port
                + " --db \"" + Path.Combine(this.folder, "data.db") + "\" --script \"" + Path.Combine(root, "src", "Database", "LocksmithSchema.sql") + "\""));
            // Blocks until the server prints its first line; a null line means its output closed
            // before it reported listening.
            string line = this.server.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("listening"))
            {
                throw new InvalidOperationException("SQL Server stand-in did not start: " + line + this.server.StandardError.ReadToEnd());
            }
            // Enlist=false keeps connections from enlisting in an ambient transaction.
            DataConstants.DBConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=Locksmith;User ID=locksmith;Password=locksmith;Enlist=false";
        }

        public void Dispose()
        {
            // The host is stopped first because it may still hold connections to the database
            // killed below.
            TestHost.Stop();
            if (!this.server.HasExited)
            {
                this.server.Kill();
            }
            this.server.WaitForExit();
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The repository folder: found above the test's output folder, or else above this
        /// source file (for builds with their output elsewhere).
        /// </summary>
        internal static string FindRoot([CallerFilePath] string sourceFile = "")
        {
            // Tries the output folder first, then the folder of this source file as recorded at
            // compile time by CallerFilePath.
            foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(sourceFile) })
            {
                DirectoryInfo dir = new DirectoryInfo(start);
                // Climbs parent by parent until a folder contains
                // stubs/SqlServer/SqlServer.csproj; dir becomes null once past the drive root.
                while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs", "SqlServer", "SqlServer.csproj")))
                {
                    dir = dir.Parent;
                }
                if (dir != null)
                {
                    return dir.FullName;
                }
            }
            throw new InvalidOperationException("stubs/SqlServer not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        internal static int FreePort()
        {
            // Port 0 lets the OS choose an unused loopback port, read back from the endpoint
            // before the listener is released.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static void Run(string arguments)
        {
            using (Process build = Process.Start(DotNet(arguments)))
            {
                // Both streams are read to the end before waiting, and their combined text goes
                // into the exception on a non-zero exit code.
                string text = build.StandardOutput.ReadToEnd() + build.StandardError.ReadToEnd();
                build.WaitForExit();
                if (build.ExitCode != 0)
                {
                    throw new InvalidOperationException("dotnet " + arguments + " failed: " + text);
                }
            }
        }

        /// <summary>
        /// A dotnet command without the build settings of the test run's own environment.
        /// </summary>
        internal static ProcessStartInfo DotNet(string arguments)
        {
            // Output and error are redirected so callers can read the "listening" line or build
            // messages; that requires UseShellExecute to be false.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // The keys are copied into a list first because the collection cannot be changed while
            // it is being enumerated.
            foreach (string name in new System.Collections.Generic.List<string>(start.EnvironmentVariables.Keys.Cast<string>()))
            {
                // Matches case-insensitively, so any variable starting with MSBUILD or
                // DOTNET_HOST, in any casing, is removed from the child's environment.
                if (name.StartsWith("MSBUILD", StringComparison.OrdinalIgnoreCase) || name.StartsWith("DOTNET_HOST", StringComparison.OrdinalIgnoreCase))
                {
                    start.EnvironmentVariables.Remove(name);
                }
            }
            return start;
        }
    }

    /// <summary>
    /// xUnit creates one SqlServerFixture for all classes marked [Collection("Database")], runs
    /// those classes one after another rather than in parallel, and disposes the fixture after the
    /// last one.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<SqlServerFixture>
    {
    }
}
