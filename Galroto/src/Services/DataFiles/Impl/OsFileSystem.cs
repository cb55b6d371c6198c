/*
 * Implements the file system abstraction directly on System.IO: existence checks, whole-file text
 * reads, and wrappers for directory and file info.
 */
using System.IO;

namespace Galroto.Services.DataFiles.Impl
{
    internal class OsFileSystem : IFileSystem<OsDirectoryInfo, OsFileInfo>
    {
        /// <summary>
        /// Tests files only, so a directory path returns false.
        /// </summary>
        public virtual bool Exists(string path)
        {
            return File.Exists(path);
        }

        public virtual bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public virtual string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        /// <summary>
        /// Only wraps the path; nothing is read from disk until the wrapper's members are used.
        /// </summary>
        public OsDirectoryInfo GetDirectoryInfo(string path)
        {
            return new OsDirectoryInfo(path);
        }

        public OsFileInfo GetFileInfo(string path)
        {
            return new OsFileInfo(path);
        }
    }
}
