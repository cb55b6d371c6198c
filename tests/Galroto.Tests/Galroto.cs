using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using SqlServerStandIn;
using Xunit;

namespace Galroto.Tests
{
    /// <summary>
    /// Program.Main shares process state (Serilog's Log.Logger, the console, args.json beside the
    /// program), so every test that runs it is in this collection, with one SQL Server stand-in.
    /// </summary>
    [CollectionDefinition("Program", DisableParallelization = true)]
    public class ProgramCollection : ICollectionFixture<Dsm2Database>
    {
    }

    public sealed class Dsm2Database : IDisposable
    {
        /// <summary>
        /// Created with port 0; connection strings use whatever its Port property reports.
        /// </summary>
        private readonly TdsServer _server = new TdsServer(0, Galroto.Repo("db/dsm2.sql"), Galroto.Repo("examples/dsm2-rows.sql"));

        public string ConnectionString => ConnectionStringFor(_server.Port);

        public static string ConnectionStringFor(int port) =>
            $"Server=127.0.0.1,{port};Database=DSM2;User ID=galroto;Password=galroto;Encrypt=False;Connect Timeout=3";

        /// <summary>
        /// A port on this machine where nothing listens.
        /// </summary>
        public static int ClosedPort()
        {
            // Port 0 makes the OS pick a free port; stopping the listener leaves that port with
            // nothing listening.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose() => _server.Dispose();
    }

    internal static class Galroto
    {
        public static string Repo(string path)
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test binaries' folder until it reaches the one holding
            // Galroto.sln, and repository paths are resolved from there.
            while (!File.Exists(Path.Combine(folder.FullName, "Galroto.sln")))
            {
                folder = folder.Parent;
            }

            return Path.Combine(folder.FullName, path);
        }

        /// <summary>
        /// Each call makes a new uniquely named folder, so tests never share files.
        /// </summary>
        public static string TempFolder() => Directory.CreateTempSubdirectory("galroto").FullName;

        /// <summary>
        /// The README's File example; each pair of changes sets an option ("" for a flag) or, with
        /// null, drops it.
        /// </summary>
        public static string[] FileJob(string output, params string[] changes)
        {
            var options = new Dictionary<string, string>
            {
                ["--techSettingsSource"] = "File",
                ["--settingsPath"] = Repo("examples/technician-settings.xml"),
                ["-i"] = Repo("examples/certificate.xml"),
                ["-o"] = output,
                ["--definitions"] = Repo("examples/definitions"),
                ["--log"] = "Normal",
                ["--noLogo"] = "",
            };
            // Changes are read as key/value pairs: null removes the option, and anything else adds
            // or overrides it.
            for (var i = 0; i < changes.Length; i += 2)
            {
                if (changes[i + 1] == null)
                {
                    options.Remove(changes[i]);
                }
                else
                {
                    options[changes[i]] = changes[i + 1];
                }
            }

            // An empty value emits only the key, turning the option into a flag.
            return options.SelectMany(x => x.Value == "" ? new[] { x.Key } : new[] { x.Key, x.Value }).ToArray();
        }

        public static (int Code, string Out, string Error) Run(params string[] args)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            // The old writers are restored in finally, so later tests and the runner get the real
            // console back even if Main throws.
            var (oldOutput, oldError) = (Console.Out, Console.Error);
            Console.SetOut(output);
            Console.SetError(error);
            try
            {
                return (Program.Main(args), output.ToString(), error.ToString());
            }
            finally
            {
                Console.SetOut(oldOutput);
                Console.SetError(oldError);
            }
        }

        /// <summary>
        /// Latin-1 maps each byte to one character, so binary PDF bytes read back without decoding
        /// errors and text can be searched with Contains.
        /// </summary>
        public static string Pdf(string path) => File.ReadAllText(path, Encoding.Latin1);
    }
}
