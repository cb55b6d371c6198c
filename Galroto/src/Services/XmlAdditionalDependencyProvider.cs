/*
 * File-mode counterpart of the database provider: it points printouts at the assembly that
 * contains the XML data provider and supplies no extra services.
 */
using System;
using PRIRONOR.CertificatePrintouts;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;
using Galroto.AdditionalDependencies.Xml.Cmc;

namespace Galroto.Services
{
    public class XmlAdditionalDependencyProvider: IAdditionalDependencyProvider
    {
        public string[] GetAssembliesFor(PrintoutManifest manifest)
        {
            if (manifest == null) throw new ArgumentNullException(nameof(manifest));

            return new[]
            {
                typeof(XmlCmcDataProvider).Assembly.Location
            };
        }

        public object[] GetServicesFor(PrintoutManifest manifest)
        {
            if (manifest == null) throw new ArgumentNullException(nameof(manifest));

            // Callers get an empty array rather than null.
            return Array.Empty<object>();
        }
    }
}
