/*
 * Operating-system data file reader that Program resolves by name for additional data. It derives
 * from OsStringJsonDataFileReader and repeats the two overrides of
 * ExtensionStringJsonDataFileReader, calling the same static helpers, so both readers key and
 * merge entries alike.
 */
using System.Collections.Generic;
using Castle.Core.Logging;

namespace Galroto.Services.DataFiles.Impl
{
    internal class OsExtensionStringJsonDataFileReader : OsStringJsonDataFileReader
    {
        public OsExtensionStringJsonDataFileReader(ILogger logger, IFileSystem<OsDirectoryInfo, OsFileInfo> fileSystem) : base(logger, fileSystem)
        {

        }
        protected override Dictionary<string, string> GetFilesContent(IEnumerable<IFileInfo> files)
        {
            return StringJsonDataFileReaderExtensions.MapFilesContentWithOverwrite(this, files);
        }

        protected internal override string GetDirectoryContentEntryKey(IFileInfo fileInfo)
        {
            return StringJsonDataFileReaderExtensions.GetDirectoryContentExtensionEntryKey(fileInfo);
        }
    }
}
