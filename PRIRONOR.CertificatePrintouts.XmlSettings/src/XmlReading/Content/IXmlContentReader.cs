/*
 * Source of a readable settings stream for a technician id.
 */
using System.IO;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content
{
    public interface IXmlContentReader
    {
        Stream ReadXml(string technicianId);
    }
}
