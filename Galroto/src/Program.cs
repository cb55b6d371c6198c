/*
 * Entry point of the command-line tool. It builds the container, reads the arguments, merges
 * additional key/value data from the argument string and from a data folder, configures logging,
 * and finishes argument-dependent registration. It then either runs every health check (dry run)
 * or generates one printout, and each path ends in an integer exit code. Argument errors and other
 * escaping exceptions are written straight to standard error, because logging may not be
 * configured yet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CommandLine;
using Galroto.Arguments;
using Galroto.Arguments.AdditionalData;
using Galroto.HealthCheck;
using Galroto.Logging;
using Galroto.Services;
using Serilog;
using Serilog.Core;
using Serilog.Core.Enrichers;
using Serilog.Events;

namespace Galroto
{
    internal class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                // DI container
                using var bootstrap = new Bootstrap();

                // Resolving the broker needs no argument-dependent registration; read failures
                // surface as ArgumentsReadException and map to IncorrectArgument.
                AppArguments appsArguments = bootstrap.Resolve<IAppsArgumentsReadBroker>().ReadArguments(args);

                // Pairs from the AdditionalData string come first, then non-blank entries from the
                // data folder overwrite them; for example a=1 in the argument string and a folder
                // entry with key a and value 2 end as a=2.
                var additionalData = AdditionalArgumentsParser.ParseAdditionalDataFiles(
                                            AdditionalArgumentsParser.ParseAdditionalArguments(appsArguments.AdditionalData),
                                            appsArguments.CertificateAdditionalDataFolderPath, 
                                            bootstrap.Resolve<Services.DataFiles.IDataFileReader<string>>(Services.DataFiles.DataFileReaderNames.OsExtensionStringJsonDataFileReader))
                                        .ToObjectValues();

                SetLogging(appsArguments, additionalData);

                CompleteRegistration(appsArguments, bootstrap);

                // A dry run only checks prerequisites and never resolves the printout service or
                // writes output.
                if (appsArguments.DryRun)
                {
                    return HealthCheck(bootstrap);
                }

                return Generate(appsArguments, additionalData, bootstrap);
            }
            catch (ArgumentsReadException ex)
            {
                Console.Error.WriteLine($"Arguments error: {ex.Message}");
                return (int) ExitCode.IncorrectArgument;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return (int)ExitCode.GeneralError;
            }
        }

        private static void CompleteRegistration(AppArguments args, Bootstrap bootstrap)
        {
            bootstrap.InstallDefinitions(args.DefinitionsFolder);
            // When no source is given, mixed mode is used.
            switch (args.TechSettingsSource ?? TechSettingsSource.Mixed)
            {
                case TechSettingsSource.Mixed:
                    bootstrap.InstallMixedContext(args);
                    break;
                case TechSettingsSource.Db:
                    bootstrap.InstallDbContext(args);
                    break;
                case TechSettingsSource.File:
                    bootstrap.InstallXmlContext(args);
                    break;
                default:
                    // Reached only for a value outside the three known members; the exception ends
                    // in Main's general handler.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static int Generate(AppArguments args, IDictionary<string, object> additionalData, Bootstrap bootstrap)
        {
            if (!args.NoLogo)
            {
                WriteLogo();
            }

            Log.Information("Starting galroto {version}", typeof(Program).Assembly.GetName().Version);
            Log.Debug("Executing with params {@args}", args);

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            IPrintoutGenerationService printoutGenerationService = bootstrap.Resolve<IPrintoutGenerationService>();
            // GetAwaiter().GetResult() blocks and rethrows the original exception rather than an
            // AggregateException, so ExceptionHandler can match its specific types.
            int exitCode = ExceptionHandler.RunAndHandle(()=> printoutGenerationService.GeneratePrintout(args, additionalData).GetAwaiter().GetResult());
            stopWatch.Stop();
            // The elapsed time covers resolving the service and the whole generation, and it is
            // logged only on success.
            if (exitCode == (int)ExitCode.Success)
            {
                Log.Information("Printout generated in {elapsed}", stopWatch.Elapsed);
            }

            return exitCode;
        }

        private static int HealthCheck(Bootstrap bootstrap)
        {
            // All checks run concurrently; if any task faults, GetResult rethrows it and Main
            // returns GeneralError.
            var results = Task.WhenAll(
                    bootstrap.ResolveAll<IHealthCheck>().Select(o => o.Check()).ToArray())
                .GetAwaiter().GetResult();
            foreach (var healthCheckResult in results)
            {
                // Results are examined in resolution order and only the first failing description
                // is printed, to standard output.
                if (healthCheckResult.Status != HealthStatus.Ok)
                {
                    Console.WriteLine(healthCheckResult.Description);
                    return (int)ExitCode.GeneralError;
                }
            }

            return (int)ExitCode.Success;
        }

        private static void SetLogging(AppArguments args, IDictionary<string, object> additionalData)
        {
            // Debug is used when no LogLevel is given, the same as Verbose; Silent still lets
            // errors through.
            var level = LogEventLevel.Debug;
            if (args.LogLevel.HasValue)
            {
                switch (args.LogLevel.GetValueOrDefault())
                {
                    case LogLevel.Verbose:
                        level = LogEventLevel.Debug;
                        break;
                    case LogLevel.Normal:
                        level = LogEventLevel.Information;
                        break;
                    case LogLevel.Silent:
                        level = LogEventLevel.Error;
                        break;
                }
            }


            // TryGetValue sets the id to null when the key is absent, so a new GUID is used then,
            // as for a null value; the id stays empty only when there is no additional data.
            object correlationId = string.Empty;
            additionalData?.TryGetValue(AdditionalDataKeys.CorrelationId, out correlationId);
            if(correlationId == null)
            {
                correlationId = Guid.NewGuid().ToString();
            }

            // Every event carries the correlation id, and events at Error level and above go to
            // standard error instead of standard output.
            Log.Logger = new LoggerConfiguration()
                .Enrich.FromLogContext()
                .Enrich.With(new PropertyEnricher(LoggingConstants.CorrelationId, correlationId))
                .WriteTo.Console(outputTemplate: "[{Level:u3}] [{CorrelationId}] {Message:lj}{NewLine}{Exception}", standardErrorFromLevel: LogEventLevel.Error)
                .MinimumLevel.Is(level)
                .CreateLogger();
        }

        private static void WriteLogo()
        {
            var executingAssembly = typeof(Program).Assembly;
            using Stream stream = executingAssembly.GetManifestResourceStream(typeof(Program), "logo.txt");

            if (stream != null)
            {
                using var reader = new StreamReader(stream);
                var result = reader.ReadToEnd();
                var version = executingAssembly.GetName().Version;
                Console.WriteLine(result.Replace("0.0.00.000", version.ToString()));
            }
        }
    }
}
