/*
 * Contract for asynchronously producing a printout from the merged arguments and a key/value
 * additional-data map.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galroto.Arguments;

namespace Galroto.Services
{
    public interface IPrintoutGenerationService
    {
        Task GeneratePrintout(AppArguments arguments, IDictionary<string, object> additionalData);
    }
}
