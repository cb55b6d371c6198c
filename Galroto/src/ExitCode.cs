/*
 * Gives each outcome its own fixed number, with 0 for success, so callers can tell the failure
 * kinds apart.
 */
namespace Galroto
{
    /// <summary>
    /// The program's exit codes.
    /// </summary>
    public enum ExitCode
    {
        Success = 0,
        GeneralError = 1,
        IncorrectArgument = 2,
        InvalidDataParse = 3,
        MissingModelVersion = 4,
        UnknownPrintout = 5,
        MissingPrintoutForDataModel = 6,
        LanguageNotSupported = 7,
    }
}
