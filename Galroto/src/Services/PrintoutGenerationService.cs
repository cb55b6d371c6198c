/*
 * Generates one printout from the parsed arguments. It loads printout definitions from the
 * definitions folder, opens the output file, builds a process request from the arguments and the
 * additional data, and asks the process manager to create a process and run it under the
 * registered user identity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.CertificatePrintouts;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using Galroto.Arguments;

namespace Galroto.Services
{
    public class PrintoutGenerationService : IPrintoutGenerationService
    {
        private readonly ICertPrintoutDefinitionsReader _certPrintoutDefinitionsReader;
        private readonly IContractPrintoutUserIdentity _userIdentity;
        private readonly ICertPrintoutProcessManager _certPrintoutProcessManager;

        public PrintoutGenerationService(ICertPrintoutDefinitionsReader certPrintoutDefinitionsReader, IContractPrintoutUserIdentity userIdentity, ICertPrintoutProcessManager certPrintoutProcessManager)
        {
            _certPrintoutDefinitionsReader = certPrintoutDefinitionsReader;
            _userIdentity = userIdentity ?? throw new ArgumentNullException(nameof(userIdentity));
            _certPrintoutProcessManager = certPrintoutProcessManager ?? throw new ArgumentNullException(nameof(certPrintoutProcessManager));
        }

        public async Task GeneratePrintout(AppArguments arguments, IDictionary<string, object> additionalData)
        {
            if (arguments == null) throw new ArgumentNullException(nameof(arguments));

            // A missing language throws without a message; under ExceptionHandler this becomes
            // GeneralError.
            if(!arguments.Language.HasValue) throw new ArgumentException();

            // Definitions are loaded on every call, before the output file is opened, so a loading
            // failure leaves any existing output untouched.
            await _certPrintoutDefinitionsReader.LoadDefinitionsAsync(arguments.DefinitionsFolder, false, false);
            // FileMode.Create truncates an existing file, and FileShare.Read lets other processes
            // read it while it is being written; the stream is closed once generation finishes or
            // fails.
            using (var output = new FileStream(arguments.OutputPath, FileMode.Create, FileAccess.Write, FileShare.Read))
            {
                var req = new CreateCertPrintoutProcessRequest(additionalData)
                {
                    Language = arguments.Language.Value,
                    CertificateType = arguments.CertificateType,
                    CultureName = arguments.Culture,
                    DataPath = arguments.InputPath,
                    OutputStream = output
                };

                // With a package id, the process is created for that parsed package; without one,
                // the manager chooses from the request alone.
                if (!string.IsNullOrEmpty(arguments.PackageId))
                {
                    // Both awaits are needed: the inner one yields the process, and the outer one
                    // waits for generation to complete.
                    await (await _certPrintoutProcessManager.CreateCertPrintoutProcess(PrintoutPackageId.Parse(arguments.PackageId), req)).Generate(_userIdentity, CancellationToken.None);
                }
                else
                {
                    await (await _certPrintoutProcessManager.CreateCertPrintoutProcess(req)).Generate(_userIdentity, CancellationToken.None);
                }
            }
        }
    }
}
