using System.Collections.Generic;

namespace Galroto.Services.DataFiles
{
    /// <summary>
    /// Readers of data files that return content of type T, both for single files and for whole
    /// directories.
    /// </summary>
    public interface IDataFileReader<T>
    {
        /// <summary>
        /// Try get content
        /// </summary>
        /// <param name="filePath">Full file path</param>
        /// <param name="content">If returns true this variable contain content</param>
        /// <returns>bool shows whether content was found or not</returns>
        bool TryGetContent(string filePath, out T content);

        /// <summary>
        /// Get content
        /// </summary>
        /// <param name="filePath">Full file path</param>
        /// <exception cref="System.IO.FileNotFoundException">If file by specified path doesn't exists</exception>
        T GetContent(string filePath);

        /// <summary>
        /// Try get content from directory
        /// </summary>
        /// <param name="path">Path to directory</param>
        /// <param name="content">Key - extension, value content (key will be in lower case)</param>
        /// <returns>bool shows whether folder found or not</returns>
        bool TryGetDirectoryContent(string path, out Dictionary<string, T> content);

        /// <summary>
        /// Get content from directory
        /// </summary>
        /// <param name="path">Path to directory</param>
        /// <returns>
        /// Key - extension, value content (key will be in lower)
        /// If there is no files in directory returns empty dictionary
        /// </returns>
        /// <exception cref="System.IO.DirectoryNotFoundException">If directory by specified path doesn't exists</exception>
        Dictionary<string, T> GetDirectoryContent(string path);
    }
}
