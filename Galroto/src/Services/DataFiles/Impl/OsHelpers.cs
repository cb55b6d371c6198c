/*
 * Adapters that expose DirectoryInfo and FileInfo through the IDirectoryInfo and IFileInfo
 * interfaces.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Galroto.Services.DataFiles.Impl
{
    public class OsDirectoryInfo: IDirectoryInfo
    {
        private readonly DirectoryInfo _directory;

        public OsDirectoryInfo(string path)
        {
            _directory = new DirectoryInfo(path);
        }

        public IEnumerable<IFileInfo> GetFiles()
        {
            // Lists only the files directly in the directory, not those in subfolders; a missing
            // directory makes GetFiles throw DirectoryNotFoundException.
            return _directory.GetFiles().Select(x => new OsFileInfo(x));
        }
    }

    public class OsFileInfo : IFileInfo
    {
        private readonly FileInfo _file;

        public OsFileInfo(string path)
        {
            _file = new FileInfo(path);
        }

        public OsFileInfo(FileInfo fileInfo)
        {
            _file = fileInfo;
        }

        public string FullName => _file.FullName;

        public string Name => _file.Name;

        /// <summary>
        /// Includes the leading dot, for example .json for data.json, and is empty for a name
        /// without an extension.
        /// </summary>
        public string Extension => _file.Extension;
    }
}
