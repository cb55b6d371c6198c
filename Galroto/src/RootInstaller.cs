/*
 * Registers the tool's own services with the container; Bootstrap applies it by installing from
 * this assembly. It wires argument reading and validation, four argument readers, the
 * operating-system file system, two data file readers told apart by name, and the printout
 * generation service.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Newtonsoft.Json;
using Galroto.Arguments;
using Galroto.Services;
using Galroto.Services.DataFiles;
using Galroto.Services.DataFiles.Impl;

namespace Galroto
{
    public class RootInstaller : Castle.MicroKernel.Registration.IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null) throw new ArgumentNullException(nameof(container));

            // The four IAppArgsReader registrations coexist: a plain Resolve returns the first,
            // AutoDetectDataFileArgReader, while a constructor asking for a collection receives
            // all of them through the collection resolver.
            container.Register(
                Component.For<IAppsArgumentsReadBroker>().ImplementedBy<AppsArgumentsReadBroker>(),
                Component.For<IAppArgumentsValidator>().ImplementedBy<AppArgumentsValidator>(),
                Component.For<IAppArgsReader>().ImplementedBy<AutoDetectDataFileArgReader>(),
                Component.For<IAppArgsReader>().ImplementedBy<CliArgumentsReader>(),
                Component.For<IAppArgsReader>().ImplementedBy<JsonArgsReader>(),
                Component.For<IAppArgsReader>().ImplementedBy<EmptyArgsReader>(),
                Component.For<IFileSystem<OsDirectoryInfo, OsFileInfo>>().ImplementedBy<OsFileSystem>().LifestyleSingleton(),
                Component.For<IDataFileReader<string>>().ImplementedBy<OsStringJsonDataFileReader>().Named(DataFileReaderNames.OsStringJsonDataFileReader).LifestyleSingleton(),
                Component.For<IDataFileReader<string>>().ImplementedBy<OsExtensionStringJsonDataFileReader>().Named(DataFileReaderNames.OsExtensionStringJsonDataFileReader).LifestyleSingleton(),
                Component.For<IPrintoutGenerationService>().ImplementedBy<PrintoutGenerationService>()
                );
        }
    }
}
