/*
 * Component names under which RootInstaller registers the two data file readers and by which
 * Program resolves one of them.
 */
namespace Galroto.Services.DataFiles
{
    public class DataFileReaderNames
    {
        public const string OsStringJsonDataFileReader = "OsStringJsonDataFileReader";
        public const string OsExtensionStringJsonDataFileReader = "OsExtensionStringJsonDataFileReader";
    }
}
