/*
 * A reader that changes nothing; it ends a decorator chain.
 */
namespace Galroto.Arguments
{
    public class EmptyArgsReader : IAppArgsReader
    {
        public void ReadArguments(string[] cliArguments, AppArguments arguments)
        {
        }
    }
}
