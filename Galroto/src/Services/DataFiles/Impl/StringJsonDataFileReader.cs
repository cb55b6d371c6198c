/*
 * Reads JSON files and returns their raw text, after checking that the text parses as a JSON
 * object. A single file goes through an existence check and then GetContentInternal, which logs
 * invalid JSON or a security error at Debug and returns an empty string. A directory goes through
 * an existence check and then the abstract ReadDirectoryContent; the OS subclass lists the files
 * and maps them through MapFilesContent, which calls back into GetContent, GetFilePath and
 * GetDirectoryContentEntryKey for each file. Keys are lowercased file names with extension, for
 * example Config.JSON becomes config.json.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using Castle.Core.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Galroto.Services.DataFiles.Impl
{
    internal abstract class StringJsonDataFileReader : IDataFileReader<string>
    {
        private const string InvalidJsonFile = "File at path {0} is not a valid JSON file";
        protected const string AccessDenied = "Program can't get an access to the path {0}";

        private readonly ILogger _logger;
        private readonly IFileSystem _fileSystem;

        public StringJsonDataFileReader(ILogger logger, IFileSystem fileSystem)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        public bool TryGetContent(string filePath, out string content)
        {
            // The out value is null whenever false is returned.
            content = null;
            if (!_fileSystem.Exists(filePath))
            {
                return false;
            }

            content = GetContentInternal(filePath);

            // True means only that the file existed; the content may still be the empty string
            // from a failed parse.
            return true;
        }

        public string GetContent(string filePath)
        {
            if (!_fileSystem.Exists(filePath))
            {
                throw new FileNotFoundException("File does not exist", filePath);
            }

            return GetContentInternal(filePath);
        }

        private string GetContentInternal(string filePath)
        {
            try
            {
                var content = _fileSystem.ReadAllText(filePath);
                // Parsed only to validate; the original text is returned unchanged. A top-level
                // array or scalar is rejected the same way as broken JSON, and exceptions other
                // than the two caught below reach the caller.
                JObject.Parse(content);
                return content;
            }
            catch (JsonReaderException)
            {
                _logger.Debug(string.Format(CultureInfo.InvariantCulture, InvalidJsonFile, filePath));
                // Callers cannot tell invalid JSON from an empty file by the result alone; both
                // give an empty string.
                return string.Empty;
            }
            catch (SecurityException)
            {
                _logger.Debug(string.Format(CultureInfo.InvariantCulture, AccessDenied, filePath));
                return string.Empty;
            }
        }

        public bool TryGetDirectoryContent(string path, out Dictionary<string, string> content)
        {
            content = null;
            if (!_fileSystem.DirectoryExists(path))
            {
                return false;
            }

            content = ReadDirectoryContent(path);

            return true;

        }

        public Dictionary<string, string> GetDirectoryContent(string path)
        {
            if (!_fileSystem.DirectoryExists(path))
            {
                throw new DirectoryNotFoundException(
                    string.Format(CultureInfo.InvariantCulture, "Directory [{0}] does not exist", path));
            }

            return ReadDirectoryContent(path);
        }

        /// <summary>
        /// Subclasses decide how a directory is listed and read; the existence check has already
        /// passed when this runs.
        /// </summary>
        protected abstract Dictionary<string, string> ReadDirectoryContent(string path);

        protected virtual Dictionary<string, string> GetFilesContent(IEnumerable<IFileInfo> files)
        {
            return this.MapFilesContent(files);
        }

        protected virtual IEnumerable<IFileInfo> GetDirectoryFiles(IDirectoryInfo directory)
        {
            // A null directory yields null files rather than an empty list.
            return directory?.GetFiles();
        }

        protected internal virtual string GetFilePath(IFileInfo fileInfo)
        {
            return fileInfo?.FullName;
        }

        /// <summary>
        /// Uses the full file name, not just the extension; a null fileInfo gives a null key.
        /// </summary>
        protected internal virtual string GetDirectoryContentEntryKey(IFileInfo fileInfo)
        {
            return fileInfo?.Name.ToLowerInvariant();
        }
    }

    internal class OsStringJsonDataFileReader : StringJsonDataFileReader
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Kept separately from the base field because only this typed interface offers
        /// GetDirectoryInfo.
        /// </summary>
        private readonly IFileSystem<OsDirectoryInfo, OsFileInfo> _fileSystem;

        public OsStringJsonDataFileReader(ILogger logger, IFileSystem<OsDirectoryInfo, OsFileInfo> fileSystem) : base(logger, fileSystem)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
        }

        /// <summary>
        /// Errors while listing or reading are logged and turned into an empty dictionary, so one
        /// bad file empties the whole result. Example: a.json and A.json both map to the key
        /// a.json, ToDictionary throws ArgumentException, and the result is empty.
        /// </summary>
        protected override Dictionary<string, string> ReadDirectoryContent(string path)
        {
            try
            {
                var directory = _fileSystem.GetDirectoryInfo(path);
                return GetFilesContent(GetDirectoryFiles(directory));
            }
            catch (ArgumentException ex)
            {
                // Logs the exception with an empty message.
                _logger.Debug(string.Empty, ex);
                return new Dictionary<string, string>();
            }
            catch (SecurityException)
            {
                _logger.Debug(string.Format(CultureInfo.InvariantCulture, AccessDenied, path));
                return new Dictionary<string, string>();
            }
            catch (PathTooLongException)
            {
                // PathTooLongException is an IOException, not an ArgumentException, so it needs
                // its own catch.
                _logger.Debug(
                    string.Format(CultureInfo.InvariantCulture, "Provided directory path {0} is too long",
                        path));
                return new Dictionary<string, string>();

            }
        }
    }
}
