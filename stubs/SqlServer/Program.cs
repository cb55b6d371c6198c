// Stand-in for the SQL Server that holds the DSM2 database: see TdsServer.
using System;
using System.Linq;
using System.Threading;

namespace SqlServerStandIn
{
    internal static class Program
    {
        /// <summary>
        /// Arguments: the port to listen on (127.0.0.1), then the SQL scripts to load, in order.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("Usage: SqlServer PORT [SCRIPT.sql ...]");
                return 2;
            }

            using var server = new TdsServer(port, args.Skip(1).ToArray());
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{server.Port}; Ctrl+C stops it.");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
            return 0;
        }
    }
}
