/*
 * Produces the final argument set for one run: it creates an empty AppArguments, lets the reader
 * chain fill it, then hands it to the validator before returning it. Reading and validation are
 * separate steps so every source has been merged before any rule is checked.
 */
using PRIRONOR.CertificatePrintouts;
using System;

namespace Galroto.Arguments
{
    public interface IAppsArgumentsReadBroker
    {
        AppArguments ReadArguments(string[] cliArguments);
    }

    public interface IAppArgumentsValidator
    {
        void Validate(AppArguments arguments);
    }

    /// <summary>
    /// Arranges reading of arguments from all available argument sources with specified order
    /// </summary>
    public class AppsArgumentsReadBroker : IAppsArgumentsReadBroker
    {
        private readonly IAppArgsReader _appArgsReader;
        private readonly IAppArgumentsValidator _appArgumentsValidator;

        public AppsArgumentsReadBroker(IAppArgsReader appArgsReader, IAppArgumentsValidator appArgumentsValidator)
        {
            _appArgsReader = appArgsReader ?? throw new ArgumentNullException(nameof(appArgsReader));
            _appArgumentsValidator = appArgumentsValidator ?? throw new ArgumentNullException(nameof(appArgumentsValidator));
        }

        public AppArguments ReadArguments(string[] cliArguments)
        {
            if (cliArguments == null)
            {
                throw new ArgumentNullException(nameof(cliArguments));
            }

            // A fresh object per call, so nothing carries over between calls.
            var arguments = new AppArguments();

            _appArgsReader.ReadArguments(cliArguments, arguments);
            // Runs only after the whole chain has written; an exception thrown by the validator
            // reaches the caller and no arguments are returned.
            _appArgumentsValidator.Validate(arguments);
            return arguments;
        }
    }
}
