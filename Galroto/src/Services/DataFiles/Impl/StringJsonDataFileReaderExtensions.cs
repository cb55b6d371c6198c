/*
 * Helpers that build a key-to-content map for a reader's directory files, and a key made from a
 * file's extension. Both mapping helpers read each file through the reader's GetContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galroto.Services.DataFiles.Impl
{
    internal static class StringJsonDataFileReaderExtensions
    {
        public static Dictionary<string, string> MapFilesContent(this StringJsonDataFileReader reader,
            IEnumerable<IFileInfo> files)
        {
            // A repeated key throws ArgumentException, so two files lowercasing to the same name
            // fail the whole map.
            return files.ToDictionary(x => reader.GetDirectoryContentEntryKey(x),
                x => reader.GetContent(reader.GetFilePath(x)));
        }

        public static Dictionary<string, string> MapFilesContentWithOverwrite(this StringJsonDataFileReader reader,
            IEnumerable<IFileInfo> files)
        {
            var dict = new Dictionary<string, string>();

            foreach (var file in files)
            {
                // With a repeated key, the file enumerated last wins instead of throwing.
                dict[reader.GetDirectoryContentEntryKey(file)] = reader.GetContent(reader.GetFilePath(file));
            }

            return dict;
        }

        public static string GetDirectoryContentExtensionEntryKey(this IFileInfo fileInfo)
        {
            string extension = fileInfo?.Extension;
            // Drops the leading dot and lowercases: .JSON gives json. A null or empty extension is
            // returned as it is.
            return string.IsNullOrEmpty(extension) ? extension : extension.Substring(1).ToLowerInvariant();
        }
    }
}
