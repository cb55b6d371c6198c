/*
 * Runs one action and turns its outcome into a process exit code. Completion gives Success, and
 * each recognised input or printout exception is logged as fatal through the static Serilog logger
 * and mapped to its own code. Anything else is logged and returned as GeneralError.
 */
using System;
using System.IO;
using PRIRONOR.CertificatePrintouts.Exceptions;
using PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions;
using Serilog;
using SerilogLog = Serilog.Log;

namespace Galroto
{
    public static class ExceptionHandler
    {
        public static int RunAndHandle(Action actionToRun)
        {
            // This check is outside the try block, so a null action reaches the caller as an
            // exception rather than as an exit code.
            if (actionToRun == null) throw new ArgumentNullException(nameof(actionToRun));

            try
            {
                // The action runs synchronously; a caller wrapping async work must unwrap it so
                // that the original exception type, not an AggregateException, reaches these catch
                // clauses.
                actionToRun.Invoke();
                return (int)ExitCode.Success;
            }
            catch (InvalidDataException inputDataException)
            {
                SerilogLog.Fatal(inputDataException, "Input data is invalid");
                return (int)ExitCode.InvalidDataParse;
            }
            catch (InvalidDataXmlException invalidDataXmlException)
            {
                SerilogLog.Fatal(invalidDataXmlException, "Input data is invalid - modelVersion missing");
                return (int)ExitCode.MissingModelVersion;
            }
            catch (UnknownPrintoutException unknownPrintoutException)
            {
                SerilogLog.Fatal(unknownPrintoutException, "Unknown certificate - cannot find a matching printout for {certCode}", unknownPrintoutException.CertificateType);
                return (int) ExitCode.UnknownPrintout;
            }
            catch (MissingPrintoutVersionException missingPrintoutVersionException)
            {
                SerilogLog.Fatal(missingPrintoutVersionException,
                    "Unable to find printout for certificate {certCode} and model in version {modelVersion}",
                    missingPrintoutVersionException.PackageName, missingPrintoutVersionException.PrintoutVersion);
                return (int)ExitCode.MissingPrintoutForDataModel;
            }
            catch (PrintoutLanguageNotSupportedException languageNotSupportedException)
            {
                // The printout identifier is logged as the name and the version joined with a dot.
                SerilogLog.Fatal(languageNotSupportedException, "Printout {printoutDefId} definition does not support language {language}", languageNotSupportedException.PrintoutName + "." + languageNotSupportedException.PrintoutVersion, languageNotSupportedException.LanguageCode);
                return (int)ExitCode.LanguageNotSupported;
            }
            catch (Exception exception)
            {
                SerilogLog.Fatal(exception, "Unknown error when generating printout");
                return (int)ExitCode.GeneralError;
            }
        }
    }
}
