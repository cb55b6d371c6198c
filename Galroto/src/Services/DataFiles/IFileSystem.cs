/*
 * Abstracts the file-system operations used by the JSON data file readers: existence checks and
 * text reads, plus, in the generic form, typed directory and file info. The generic interface
 * declares its type parameters as out.
 */
using System.Collections.Generic;

namespace Galroto.Services.DataFiles
{
    public interface IFileSystem
    {
        bool Exists(string path);
        bool DirectoryExists(string path);
        string ReadAllText(string path);
    }

    public interface IFileSystem<out TDirectory, out TFile> : IFileSystem
        where TDirectory : IDirectoryInfo
        where TFile : IFileInfo
    {
        TDirectory GetDirectoryInfo(string path);
        TFile GetFileInfo(string path);
    }

    public interface IDirectoryInfo
    {
        /// <summary>
        /// Returns the file entries of the directory; callers map each to a content entry.
        /// </summary>
        IEnumerable<IFileInfo> GetFiles();
    }

    public interface IFileInfo
    {
        string FullName { get; }
        string Name { get; }
        string Extension { get; }
    }
}
