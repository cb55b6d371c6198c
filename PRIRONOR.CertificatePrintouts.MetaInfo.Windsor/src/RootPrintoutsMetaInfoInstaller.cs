/*
 * Registers certificate components in a Castle Windsor container: first the certificate metadata
 * set through RegisterCertificatesMetadata, then, on what that call returns, a manifest reader and
 * its factory.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Metadata.Windsor;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Windsor
{
    /// <summary>
    /// ManifestReaderManager is marked default, so resolving IManifestReader yields it even if
    /// other implementations are registered, and each component is a singleton, one shared instance
    /// per container.
    /// </summary>
    public class RootPrintoutsMetaInfoInstaller
        : SafeWindsorInstaller
    {
        /// <summary>
        /// The null check repeats the one in the extension method because this installer can also
        /// be passed to Install directly.
        /// </summary>
        protected override void DoInstall(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                // Thrown before any registration happens, so a null container leaves nothing
                // half-registered.
                throw new ArgumentNullException(nameof(container));
            }
            // Ensure Certificate Meta Info Appears
            ContainerInstallExtender.RegisterCertificatesMetadata(container)
                                    .Register(Component.For<IManifestReader>()
                                                       .ImplementedBy<ManifestReaderManager>()
                                                       .IsDefault()
                                                       .LifestyleSingleton(),
                                              Component.For<IManifestReaderFactory>()
                                                       .ImplementedBy<ManifestReaderFactory>()
                                                       .LifestyleSingleton());
        }
    }
}
