/*
 * Loads one technician's settings as a parsed XML document.
 */
using System.Xml.Linq;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading
{
    public interface ISettingsXmlReader
    {
        XDocument ReadTechnicianSettings(string technicianId);
    }
}
