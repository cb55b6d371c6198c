/*
 * Parses the raw command-line arguments with CommandLineParser's default parser into a new
 * AppArguments and merges it over the target. Any parse error, such as an unknown option or a help
 * request, stops reading by throwing ArgumentsReadException with the first error's text.
 */
using PRIRONOR.CertificatePrintouts;
using System;
using System.Linq;
using CommandLine;

namespace Galroto.Arguments
{
    public class CliArgumentsReader : AppArgsReader
    {
        public CliArgumentsReader(IAppArgsReader decoratedReader) : base(decoratedReader)
        {
        }

        protected override void InternalReadArguments(string[] cliArguments, AppArguments arguments)
        {
            if (cliArguments == null)
            {
                throw new ArgumentNullException(nameof(cliArguments));
            }

            AppArguments args =
                Parser.Default.ParseArguments<AppArguments>(cliArguments)
                    .MapResult(x => x, err =>
                    {
                        throw new ArgumentsReadException(err.FirstOrDefault()?.ToString());
                    });

            // Merging after the wrapped readers means command-line values override those from
            // earlier sources.
            ArgumentsHelper.Merge(arguments, args);
        }
    }
}
