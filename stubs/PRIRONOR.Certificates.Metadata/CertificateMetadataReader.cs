// Stand-in for the PRIRONOR.Certificates.Metadata library, which no registry serves.
//
// Input data file: an XML document whose root element, of any name, carries the data model's
// version, with the certificate's header as a child:
//   <Certificate modelVersion="2.0">
//     <Header>
//       <ServiceDocumentType>ACC</ServiceDocumentType>       certificate type
//       <DocumentLanguage>English</DocumentLanguage>         a CertificateLanguage member name
//       <Technician><Id>T1001</Id></Technician>
//       <CustomerLocationNumber>CL-100</CustomerLocationNumber>
//       <ServiceProviderNumber>SP-1</ServiceProviderNumber>  optional
//     </Header>
//     ... the certificate's own data
//   </Certificate>
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace PRIRONOR.Certificates.Metadata
{
    public interface ICertificateMetadataReader
    {
        /// <summary>
        /// Reads the metadata of one input data file. A stream that is not XML throws
        /// InvalidDataException when throwOnError is set, else gives null.
        /// </summary>
        CertificateMetadata ReadCertificateMetadata(Stream stream, bool throwOnError);
    }

    public class CertificateMetadataReader : ICertificateMetadataReader
    {
        public CertificateMetadata ReadCertificateMetadata(Stream stream, bool throwOnError)
        {
            XElement root;
            try
            {
                root = XDocument.Load(stream).Root;
            }
            catch (XmlException ex)
            {
                if (throwOnError)
                {
                    throw new InvalidDataException("Input data file is not valid XML", ex);
                }

                return null;
            }

            var header = root.Element("Header");
            return new CertificateMetadata
            {
                ModelVersion = root.Attribute("modelVersion")?.Value,
                Header = new CertificateHeader
                {
                    ServiceDocumentType = header?.Element("ServiceDocumentType")?.Value,
                    DocumentLanguage = Enum.TryParse(header?.Element("DocumentLanguage")?.Value, out CertificateLanguage language)
                        ? language
                        : (CertificateLanguage?)null,
                    Technician = new TechnicianInfo { Id = header?.Element("Technician")?.Element("Id")?.Value },
                    CustomerLocationNumber = header?.Element("CustomerLocationNumber")?.Value,
                    ServiceProviderNumber = header?.Element("ServiceProviderNumber")?.Value,
                },
            };
        }
    }
}

namespace PRIRONOR.Certificates.Metadata.Extensions
{
    public static class CertificateMetadataReaderExtensions
    {
        public static CertificateMetadata ReadCertificateMetadata(this ICertificateMetadataReader reader, string path, bool throwOnError)
        {
            using (var stream = File.OpenRead(path))
            {
                return reader.ReadCertificateMetadata(stream, throwOnError);
            }
        }
    }
}

namespace PRIRONOR.Certificates.Metadata.Windsor
{
    using Castle.MicroKernel.Registration;
    using Castle.Windsor;

    public static class ContainerInstallExtender
    {
        /// <summary>
        /// Registers the metadata reader once, however often it is called for a container.
        /// </summary>
        public static IWindsorContainer RegisterCertificatesMetadata(this IWindsorContainer container)
        {
            if (!container.Kernel.HasComponent(typeof(ICertificateMetadataReader)))
            {
                container.Register(Component.For<ICertificateMetadataReader>().ImplementedBy<CertificateMetadataReader>());
            }

            return container;
        }
    }
}
