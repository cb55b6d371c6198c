/*
 * Tells SettingsXmlReader whether settings content is encrypted, plain, or auto-detected.
 */
namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    public enum EncryptionMode
    {
        Encrypted,
        Plain,
        AutoDetect
    }
}
