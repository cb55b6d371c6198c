/*
 * Lets argument readers be stacked as decorators around a shared AppArguments object. Each reader
 * first passes the call to the reader it wraps and only then applies its own
 * InternalReadArguments, so the innermost reader writes first and each outer reader can overwrite
 * or fill what came before.
 */
using System;

namespace Galroto.Arguments
{
    public interface IAppArgsReader
    {
        void ReadArguments(string[] cliArguments, AppArguments arguments);
    }

    public abstract class AppArgsReader : IAppArgsReader
    {
        private readonly IAppArgsReader _decoratedReader;

        protected AppArgsReader(IAppArgsReader decoratedReader)
        {
            _decoratedReader = decoratedReader ?? throw new ArgumentNullException(nameof(decoratedReader));
        }


        public void ReadArguments(string[] cliArguments, AppArguments arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException(nameof(arguments));
            }

            // This order decides precedence: a value the wrapped chain set can still be replaced
            // by this reader's own step.
            _decoratedReader.ReadArguments(cliArguments, arguments);
            InternalReadArguments(cliArguments, arguments);
        }

        protected abstract void InternalReadArguments(string[] cliArguments, AppArguments arguments);
    }
}
