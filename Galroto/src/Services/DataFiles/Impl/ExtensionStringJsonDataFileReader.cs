/*
 * Abstract reader that keeps its base class's directory handling, but maps file contents with
 * overwrite and keys each entry through the extension-based key helper, both supplied by the
 * shared static extension class.
 */
using System.Collections.Generic;
using Castle.Core.Logging;

namespace Galroto.Services.DataFiles.Impl
{
    internal abstract class ExtensionStringJsonDataFileReader : StringJsonDataFileReader
    {
        public ExtensionStringJsonDataFileReader(ILogger logger, IFileSystem fileSystem) : base(logger, fileSystem)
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
