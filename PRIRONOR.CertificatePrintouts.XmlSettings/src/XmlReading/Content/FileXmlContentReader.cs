/*
 * Opens a technician's settings file by turning the id into a path with the injected mapping
 * function, then returns a read-only FileStream that the caller must dispose.
 */
using System;
using System.IO;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content
{
    public class FileXmlContentReader : IXmlContentReader
    {
        private readonly Func<string, string> _technicianIdToFilePathMapFunction;

        public FileXmlContentReader(Func<string, string> technicianIdToFilePathMapFunction)
        {
            _technicianIdToFilePathMapFunction = technicianIdToFilePathMapFunction ?? throw new ArgumentNullException(nameof(technicianIdToFilePathMapFunction));
        }

        public Stream ReadXml(string technicianId)
        {
            if (string.IsNullOrEmpty(technicianId))
                throw new ArgumentNullException(nameof(technicianId));

            var filePath = _technicianIdToFilePathMapFunction.Invoke(technicianId);
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentException("Mapping function returned empty path");

            // FileShare.Read lets other readers open the file at the same time; a missing file
            // makes FileMode.Open throw.
            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }
}
