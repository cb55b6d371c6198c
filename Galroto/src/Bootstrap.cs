/*
 * Wraps one Castle Windsor container for the lifetime of a run and exposes only resolution and
 * disposal to callers. The constructor installs everything that does not depend on command-line
 * arguments: typed factories, collection injection, the installers found in two assemblies, the
 * logger bridges and two metadata extenders. Once the arguments are read, the caller adds the
 * definitions-folder health check and one settings context. Each context registers a user
 * identity, an additional dependency provider and its health checks, so services that need those
 * components have to be resolved only after this registration is done.
 */
using System;
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using Galroto.Arguments;
using Galroto.Logging;
using Galroto.Services;
using Serilog;

namespace Galroto
{
    public sealed class Bootstrap: IDisposable
    {
        /// <summary>
        /// Owned by this instance; Dispose releases it together with the components it has created.
        /// </summary>
        private readonly IWindsorContainer _container;

        public Bootstrap()
        {
            _container = new WindsorContainer();
            // Install runs here so that a new Bootstrap can already resolve the argument reader
            // before any argument-dependent registration.
            Install();
        }

        private void Install()
        {
            // Lets interfaces be registered as factories whose implementation Windsor builds at
            // run time.
            _container.AddFacility<Castle.Facilities.TypedFactory.TypedFactoryFacility>();
            // With this sub-resolver, constructors can take arrays or lists of every registered
            // implementation of a service; the true flag allows such a collection to be empty
            // instead of failing resolution.
            _container.Kernel.Resolver.AddSubResolver(
                new Castle.MicroKernel.Resolvers.SpecializedResolvers.CollectionResolver(_container.Kernel, true));
            // Runs every IWindsorInstaller in the printout library assembly and in this assembly,
            // which is how RootInstaller gets applied.
            _container.Install(
                    Castle.Windsor.Installer.FromAssembly.Containing<ICertPrintoutProcess>(),
                    Castle.Windsor.Installer.FromAssembly.This());

            // Serilog.ILogger is taken from Log.Logger when first resolved, so components get the
            // logger that SetLogging configured later, not the default one that exists now.
            _container.Register(
                Castle.MicroKernel.Registration.Component.For<Castle.Core.Logging.ILogger>().ImplementedBy<SerilogImp>(),
                Castle.MicroKernel.Registration.Component.For<Castle.Core.Logging.ILoggerFactory>().ImplementedBy<SerilogFactory>(),
                Castle.MicroKernel.Registration.Component.For<Serilog.ILogger>().UsingFactoryMethod(() => Serilog.Log.Logger)
                );
            // The two extenders register certificate metadata and printout metadata components
            // directly on this container.
            PRIRONOR.Certificates.Metadata.Windsor.ContainerInstallExtender.RegisterCertificatesMetadata(_container);
            PRIRONOR.CertificatePrintouts.MetaInfo.Windsor.InstallationExtender.InstallPrintoutsMetaData(_container);
        }

        /// <summary>
        /// Binds a health check to the definitions folder path; Program calls this in every mode,
        /// so a dry run always has at least this check.
        /// </summary>
        public void InstallDefinitions(string definitionsFolderPath)
        {
            _container.Register(Castle.MicroKernel.Registration.Component.For<HealthCheck.IHealthCheck>()
                                    .ImplementedBy<HealthCheck.DirectoryExistsHealthCheck>().DependsOn(
                                         Castle.MicroKernel.Registration.Dependency.OnValue<string>(
                                             definitionsFolderPath)));
        }

        public void InstallDbContext(AppArguments args)
        {
            // Enables the SQL-backed printout context for the connection string; the returned
            // object is where the registrations below are made.
            var container = PRIRONOR.CertificatePrintouts.SqlDatabase.CastleWindsorInstallExtender
                .EnableSqlDatabasePrintoutContext(_container, args.Dsm2ConnectionString, true);
            // Preview selects the preview identity from the SQL package, otherwise a plain
            // identity for the technician id is registered as a fixed instance; the connection
            // string goes to both the dependency provider and the database health check.
            container.Register(
                Castle.MicroKernel.Registration.Component.For<IContractPrintoutUserIdentity>()
                    .Instance(args.Preview ? new PRIRONOR.CertificatePrintouts.SqlDatabase.PreviewTechnicianIdentity(args.TechnicianId) : new BaseContractUserIdentity(args.TechnicianId)),
                Castle.MicroKernel.Registration.Component.For<PRIRONOR.CertificatePrintouts.IAdditionalDependencyProvider>()
                    .ImplementedBy<DbAdditionalDependencyProvider>().DependsOn(
                        Castle.MicroKernel.Registration.Dependency.OnValue<string>(args.Dsm2ConnectionString)),
                Castle.MicroKernel.Registration.Component.For<HealthCheck.IHealthCheck>()
                    .ImplementedBy<AdditionalDependencies.Db.HeathCheck.DbHealthCheck>().DependsOn(
                        Castle.MicroKernel.Registration.Dependency.OnValue<string>(args.Dsm2ConnectionString)));
        }

        /// <summary>
        /// File settings source: the XML extender is given the settings path, AutoDetect encryption mode
        /// and a one-hour time span.
        /// </summary>
        public void InstallXmlContext(AppArguments args)
        {
            var container = PRIRONOR.CertificatePrintouts.XmlSettings.CastleWindsorInstallExtender
                .EnableXmlSettingsPrintoutContext(_container,
                    args.TechnicianSettingsPath,
                    PRIRONOR.CertificatePrintouts.XmlSettings.EncryptionMode.AutoDetect, TimeSpan.FromHours(1));
            // Unlike the database mode, the dependency provider here takes no connection string,
            // and the health check looks only at the settings file path.
            container.Register(
                Castle.MicroKernel.Registration.Component.For<IContractPrintoutUserIdentity>()
                    .Instance(args.Preview ? new PRIRONOR.CertificatePrintouts.XmlSettings.PreviewTechnicianIdentity(args.TechnicianId) : new BaseContractUserIdentity(args.TechnicianId)),
                Castle.MicroKernel.Registration.Component.For<PRIRONOR.CertificatePrintouts.IAdditionalDependencyProvider>()
                    .ImplementedBy<XmlAdditionalDependencyProvider>(),
                Castle.MicroKernel.Registration.Component.For<HealthCheck.IHealthCheck>()
                    .ImplementedBy<AdditionalDependencies.Xml.HealthCheck.XmlFileExistsHealthCheck>().DependsOn(
                        Castle.MicroKernel.Registration.Dependency.OnValue<string>(args.TechnicianSettingsPath)));
        }

        public void InstallMixedContext(AppArguments args)
        {
            // Mixed mode reads technician settings from the file as InstallXmlContext does, but
            // supplies database-backed additional dependencies, so it needs both the settings path
            // and the connection string.
            var container = PRIRONOR.CertificatePrintouts.XmlSettings.CastleWindsorInstallExtender
                .EnableXmlSettingsPrintoutContext(_container,
                    args.TechnicianSettingsPath,
                    PRIRONOR.CertificatePrintouts.XmlSettings.EncryptionMode.AutoDetect, TimeSpan.FromHours(1));
            // Both the database and the file health checks are registered, so together with the
            // definitions check a dry run in this mode runs three checks.
            container.Register(
                Castle.MicroKernel.Registration.Component.For<IContractPrintoutUserIdentity>()
                    .Instance(args.Preview ? new PRIRONOR.CertificatePrintouts.XmlSettings.PreviewTechnicianIdentity(args.TechnicianId) : new BaseContractUserIdentity(args.TechnicianId)),
                Castle.MicroKernel.Registration.Component.For<PRIRONOR.CertificatePrintouts.IAdditionalDependencyProvider>()
                    .ImplementedBy<DbAdditionalDependencyProvider>().DependsOn(
                        Castle.MicroKernel.Registration.Dependency.OnValue<string>(args.Dsm2ConnectionString)),
                Castle.MicroKernel.Registration.Component.For<HealthCheck.IHealthCheck>()
                    .ImplementedBy<AdditionalDependencies.Db.HeathCheck.DbHealthCheck>().DependsOn(
                        Castle.MicroKernel.Registration.Dependency.OnValue<string>(args.Dsm2ConnectionString)),
                Castle.MicroKernel.Registration.Component.For<HealthCheck.IHealthCheck>()
                    .ImplementedBy<AdditionalDependencies.Xml.HealthCheck.XmlFileExistsHealthCheck>().DependsOn(
                        Castle.MicroKernel.Registration.Dependency.OnValue<string>(args.TechnicianSettingsPath)));
        }

        /// <summary>
        /// When several components serve TComponent, Windsor returns the first one registered.
        /// </summary>
        public TComponent Resolve<TComponent>()
        {
            return _container.Resolve<TComponent>();
        }

        /// <summary>
        /// Looks a component up by its registration name, as Program does for the named data file
        /// readers.
        /// </summary>
        public TComponent Resolve<TComponent>(string componentName)
        {
            return _container.Resolve<TComponent>(componentName);
        }

        /// <summary>
        /// Returns every registered implementation; Program's health check relies on this to run
        /// all checks.
        /// </summary>
        public TComponent[] ResolveAll<TComponent>()
        {
            return _container.ResolveAll<TComponent>();
        }

        /// <summary>
        /// Disposing the container also disposes the disposable components it created.
        /// </summary>
        public void Dispose()
        {
            _container.Dispose();
        }
    }
}
