/*
 * Defines the constant CorrelationId name in the logging namespace.
 */
namespace Galroto.Logging
{
    internal static class LoggingConstants
    {
        public const string CorrelationId = "CorrelationId";
    }
}
