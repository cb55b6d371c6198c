/*
 * Log verbosity levels, from Silent (0) up to Verbose (2).
 */
namespace Galroto
{
    public enum LogLevel
    {
        Silent = 0,
        Normal = 1,
        Verbose = 2,
    }
}
