/*
 * Turns a technician's settings content from IXmlContentReader into an XDocument, either by
 * parsing it directly or by first decrypting the whole text with Encryption.Decrypt. The
 * EncryptionMode given to the constructor fixes which path ReadTechnicianSettings takes. Every
 * attempt asks the content reader for a fresh stream and disposes it afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content;
using Serilog;
using XmlReader = System.Xml.XmlReader;
using XmlReaderSettings = System.Xml.XmlReaderSettings;
using System.Xml.Linq;
using System.Xml.XPath;
using ISFS.Core;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading
{
    public class SettingsXmlReader : ISettingsXmlReader
    {
        private readonly IXmlContentReader _xmlContentReader;
        private readonly EncryptionMode _encryptionMode;

        public SettingsXmlReader(IXmlContentReader xmlContentReader, EncryptionMode encryptionMode)
        {
            _xmlContentReader = xmlContentReader ?? throw new ArgumentNullException(nameof(xmlContentReader));
            _encryptionMode = encryptionMode;
        }

        public XDocument ReadTechnicianSettings(string technicianId)
        {
            switch (_encryptionMode)
            {
                case EncryptionMode.Encrypted:
                    return ReadEncryptedTechnicianSettings(technicianId);
                case EncryptionMode.Plain:
                    return ReadPlainSettings(technicianId);
            }

            // Reached for AutoDetect or any other value. Plain parsing is tried first, and only an
            // XmlException, meaning the content is not well-formed XML, falls through to
            // decryption; other errors, such as a missing file, propagate at once.
            Log.Debug("Trying to auto detect plain/encrypted settings xml for {technicianId}", technicianId);
            try
            {
                return ReadPlainSettings(technicianId);
            }
            catch (System.Xml.XmlException)
            {
                // continue with other attempt
            }

            return ReadEncryptedTechnicianSettings(technicianId);
        }

        private XDocument ReadEncryptedTechnicianSettings(string technicianId)
        {
            Log.Debug("Loading settings in encrypted Xml for technician {technicianId}", technicianId);

            using (var inputFileStream = _xmlContentReader.ReadXml(technicianId))
            using (var sr = new StreamReader(inputFileStream))
            {
                var encodedValue = sr.ReadToEnd();
                // The entire content is read as text so it can be decrypted in one call, and the
                // decrypted result must be a complete XML document for Parse.
                var plainXmlText = Encryption.Decrypt(encodedValue);
                return XDocument.Parse(plainXmlText);
            }
        }

        private XDocument ReadPlainSettings(string technicianId)
        {
            Log.Debug("Loading settings in plain Xml for technician {technicianId}", technicianId);

            using (var inputFileStream = _xmlContentReader.ReadXml(technicianId))
            using (var xmlReader = XmlReader.Create(inputFileStream, new XmlReaderSettings { CloseInput = false }))
            {
                return XDocument.Load(xmlReader);
            }
        }
    }
}
