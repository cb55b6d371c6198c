/*
 * Registers XmlCmcDataProvider as the container's ICmcDataProvider, built with the settings reader
 * and user identity that the container itself supplies.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MT.Certificates.Contracts.Common;
using Galroto.AdditionalDependencies.Xml.Cmc;

namespace Galroto.AdditionalDependencies.Xml.Installers
{
    /// <summary>
    /// Registers the CMC provider that reads the technician settings document.
    /// </summary>
    public class XmlCmcInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            // With a singleton lifestyle, one provider, and so one captured user identity, serves
            // every resolve from this container.
            container.Register(
                Component.For<ICmcDataProvider>().ImplementedBy<XmlCmcDataProvider>().LifestyleSingleton());
        }
    }
}
