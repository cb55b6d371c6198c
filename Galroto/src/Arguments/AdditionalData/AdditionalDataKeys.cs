/*
 * Defines one constant key string, X-Correlation-Id, for additional-data entries.
 */
namespace Galroto.Arguments.AdditionalData
{
    internal class AdditionalDataKeys
    {
        public const string CorrelationId = "X-Correlation-Id";
    }
}
