/*
 * Builds the additional key/value data. A semicolon-separated assignment string is parsed into a
 * dictionary, entries read from a data folder are laid over it, and the result is converted to
 * object values for the printout request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Galroto.Arguments;
using Galroto.Services.DataFiles;

namespace Galroto.Services
{
    public static class AdditionalArgumentsParser
    {
        public static IDictionary<string, string> ParseAdditionalArguments(string argumentsString)
        {
            if (argumentsString == null)
            {
                return new Dictionary<string, string>();
            }

            var toReturn = new Dictionary<string, string>();
            // A backslash escapes a separator: splitting happens only on semicolons and equals
            // signs with no backslash directly before them.
            var assignmentArray = Regex.Split(argumentsString, "(?<!\\\\);");
            foreach (string assignment in assignmentArray)
            {
                var keyValue = Regex.Split(assignment, "(?<!\\\\)=");
                // Each assignment needs exactly one unescaped equals sign; an empty string or a
                // trailing semicolon produces an empty assignment and fails here, while null
                // already returned an empty dictionary above.
                if (keyValue.Length != 2)
                {
                    throw new ArgumentsReadException($"Value {argumentsString} is incorrect");
                }
                try
                {
                    // Escapes are removed only after splitting, so a=1;b=x\=y gives keys a and b,
                    // with b holding x=y.
                    string key = keyValue[0].Replace("\\=", "=").Replace("\\;", ";");
                    string value = keyValue[1].Replace("\\=", "=").Replace("\\;", ";");

                    toReturn.Add(key, value);
                }
                catch (System.ArgumentException)
                {
                    throw new ArgumentsReadException($"Value {argumentsString} is incorrect. Duplicate entry.");
                }
            }

            return toReturn;
        }

        public static IDictionary<string, string> ParseAdditionalDataFiles(string directoryPath, IDataFileReader<string> fileReader)
        {
            // When the reader reports failure, an empty dictionary is returned instead of an
            // error.
            if (!fileReader.TryGetDirectoryContent(directoryPath, out var toReturn))
            {
                return new Dictionary<string, string>();
            }

            return toReturn;
        }

        public static IDictionary<string, string> ParseAdditionalDataFiles(this IDictionary<string, string> source, string directoryPath, IDataFileReader<string> fileReader)
        {
            var parsed = ParseAdditionalDataFiles(directoryPath, fileReader);
            // Blank or whitespace values from files are skipped, so they never erase a value from
            // the argument string, while other file entries overwrite it.
            foreach (var keyValuePair in parsed.Where(x => !string.IsNullOrWhiteSpace(x.Value)))
            {
                // The source dictionary is changed in place and returned for chaining.
                source[keyValuePair.Key] = keyValuePair.Value;
            }

            return source;
        }

        public static IDictionary<string, object> ToObjectValues(this IDictionary<string, string> source)
        {
            return source.ToDictionary(x => x.Key, x => (object)x.Value);
        }
    }
}
