/*
 * Reads optional arguments from a file named args.json beside the executing assembly and merges
 * them over what the wrapped readers produced. A missing file is not an error and leaves the
 * arguments unchanged.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;

namespace Galroto.Arguments
{
    public class JsonArgsReader : AppArgsReader
    {
        private const string ArgsFileName = "args.json";

        public JsonArgsReader(IAppArgsReader decoratedReader) : base(decoratedReader)
        {
        }

        protected override void InternalReadArguments(string[] cliArguments, AppArguments arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException(nameof(arguments));
            }

            // If the assembly location has no directory part, the empty string makes this a
            // relative args.json, resolved against the current directory.
            var fileInfo = new FileInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, ArgsFileName));
            if (!fileInfo.Exists)
            {
                return;
            }

            using (StreamReader sr = fileInfo.OpenText())
            {
                string content = sr.ReadToEnd();
                // JSON text of null yields a null object, which Merge ignores; malformed JSON
                // throws and is not caught here.
                AppArguments args = JsonConvert.DeserializeObject<AppArguments>(content);
                ArgumentsHelper.Merge(arguments, args);
            }
        }

    }
}
