/*
 * Registers the database-backed CMC provider with a Castle Windsor container as one shared
 * instance. Windsor supplies its IAdditionalDependenciesSettings dependency, which the container
 * must be able to resolve when the provider is first created.
 */
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MT.Certificates.Contracts.Common;
using Galroto.AdditionalDependencies.Db;
using Galroto.AdditionalDependencies.Db.Cmc;

namespace Galroto.AdditionalDependencies.Db.Installers
{
    public class GwpInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<ICmcDataProvider>().ImplementedBy<DatabaseCmcDataProvider>().LifestyleSingleton());
        }
    }
}
