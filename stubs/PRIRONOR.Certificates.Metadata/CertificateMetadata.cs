// Stand-in for the PRIRONOR.Certificates.Metadata library, which no registry serves: the
// certificate's metadata read from the header of its input data file.
namespace PRIRONOR.Certificates.Metadata
{
    /// <summary>
    /// Printout languages, named by member name on the command line, in args.json and in the
    /// input file's header.
    /// </summary>
    public enum CertificateLanguage
    {
        English,
        German,
        French,
        Spanish,
        Italian,
        Chinese,
    }

    public class CertificateMetadata
    {
        public string ModelVersion { get; set; }

        public CertificateHeader Header { get; set; }
    }

    public class CertificateHeader
    {
        public string ServiceDocumentType { get; set; }

        public CertificateLanguage? DocumentLanguage { get; set; }

        public TechnicianInfo Technician { get; set; }

        public string CustomerLocationNumber { get; set; }

        public string ServiceProviderNumber { get; set; }
    }

    public class TechnicianInfo
    {
        public string Id { get; set; }
    }
}
