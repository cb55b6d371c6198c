/*
 * Supplies a technician's settings stream by invoking the injected function and passing its result
 * through unchanged; only empty ids and null results are rejected.
 */
using System;
using System.IO;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content
{
    public class StreamXmlContentReader : IXmlContentReader
    {
        private readonly Func<string, Stream> _technicianIdToFileMap;

        public StreamXmlContentReader(Func<string, Stream> technicianIdToFileMap)
        {
            _technicianIdToFileMap = technicianIdToFileMap ?? throw new ArgumentNullException(nameof(technicianIdToFileMap));
        }

        public Stream ReadXml(string technicianId)
        {
            if (string.IsNullOrEmpty(technicianId))
                throw new ArgumentNullException(nameof(technicianId));

            // AutoDetect mode in SettingsXmlReader can call this twice per read, so each call
            // needs to yield a stream positioned at the start of the content.
            var stream = _technicianIdToFileMap.Invoke(technicianId);
            if (stream == null)
                throw new ArgumentException("Mapping function returned null stream");

            return stream;
        }
    }
}
