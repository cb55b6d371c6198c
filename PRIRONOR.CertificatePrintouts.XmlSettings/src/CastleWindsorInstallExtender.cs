using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    public static class CastleWindsorInstallExtender
    {
        /// <summary>
        ///     Enables loading application settings for Contract and Service printout documents for single technician from xml
        ///     file.
        ///     Can be used for tests or pilot run to merge with remote settings source to lead into one source of truth for
        ///     application settings.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="filePath"></param>
        /// <param name="encryptionMode"></param>
        /// <param name="cacheTimeSpan"></param>
        /// <returns>container for call chaining</returns>
        public static IWindsorContainer EnableXmlSettingsPrintoutContext(this IWindsorContainer container, string filePath,
            EncryptionMode encryptionMode, TimeSpan cacheTimeSpan)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException(nameof(filePath));

            CommonInstallation(container, encryptionMode, cacheTimeSpan);

            // The lambda ignores the technician id, so every technician reads the same file.
            container.Register(Component.For<IXmlContentReader>()
                .ImplementedBy<FileXmlContentReader>()
                .DependsOn(Dependency.OnValue<Func<string, string>>(new Func<string, string>(technicianId => filePath))));

            return container;
        }

        /// <summary>
        ///     Enables loading application settings for Contract and Service printout documents for multiple technician from xml
        ///     files based on passed function to map technician id to full file path.
        ///     Can be used for tests or pilot run to merge with remote settings source to lead into one source of truth for
        ///     application settings.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="technicianIdToFileMap">full file path mapping function</param>
        /// <param name="encryptionMode"></param>
        /// <param name="cacheTimeSpan"></param>
        /// <returns>container for call chaining</returns>
        public static IWindsorContainer EnableXmlSettingsPrintoutContext(this IWindsorContainer container, Func<string, string> technicianIdToFileMap,
            EncryptionMode encryptionMode, TimeSpan cacheTimeSpan)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));
            if (technicianIdToFileMap == null)
                throw new ArgumentNullException(nameof(technicianIdToFileMap));

            CommonInstallation(container, encryptionMode, cacheTimeSpan);

            // The mapping function is invoked on each uncached read and must return a non-empty
            // path, otherwise FileXmlContentReader throws.
            container.Register(Component.For<IXmlContentReader>()
                .ImplementedBy<FileXmlContentReader>()
                .DependsOn(Dependency.OnValue<Func<string, string>>(technicianIdToFileMap)));

            return container;
        }

        /// <summary>
        /// Enables loading application settings for Contract and Service printout documents for multiple technicians from xml
        /// streams based on passed function to map technician id to stream.
        /// Caller is fully responsible for decoding and disposing returned strems
        /// </summary>
        /// <param name="container"></param>
        /// <param name="technicianIdToStreamMap">function that returns stream with file content for technician ID</param>
        /// <param name="encryptionMode"></param>
        /// <param name="cacheTimeSpan"></param>
        /// <returns>container for call chaining</returns>
        public static IWindsorContainer EnableXmlSettingsPrintoutContext(this IWindsorContainer container, Func<string, System.IO.Stream> technicianIdToStreamMap,
            EncryptionMode encryptionMode, TimeSpan cacheTimeSpan)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));
            if (technicianIdToStreamMap == null)
                throw new ArgumentNullException(nameof(technicianIdToStreamMap));

            CommonInstallation(container, encryptionMode, cacheTimeSpan);

            // Each returned stream is disposed by SettingsXmlReader after reading, so the function
            // must hand out a fresh stream on each call.
            container.Register(Component.For<IXmlContentReader>()
                .ImplementedBy<StreamXmlContentReader>()
                .DependsOn(Dependency.OnValue<Func<string, System.IO.Stream>>(technicianIdToStreamMap)));

            return container;
        }

        private static void CommonInstallation(IWindsorContainer windsorContainer,
            EncryptionMode encryptionMode, TimeSpan cacheTimeSpan)
        {
            // A zero or negative span registers no cache at all, so every lookup reads and parses
            // the XML again.
            if (cacheTimeSpan > TimeSpan.Zero)
            {
                // Windsor resolves the first registration of a service by default, so the caching
                // decorator must be registered before SettingsXmlReader; it then receives
                // SettingsXmlReader as its inner ISettingsXmlReader.
                windsorContainer.Register(Component.For<ISettingsXmlReader>().ImplementedBy<SettingsXmlReaderCachingDecorator>()
                    .DependsOn(Dependency.OnValue(typeof(TimeSpan), cacheTimeSpan)));
            }

            // EncryptionMode is passed by value because an enum cannot be resolved from the
            // container.
            windsorContainer.Register(Component.For<ISettingsXmlReader>().ImplementedBy<SettingsXmlReader>()
                .DependsOn(Dependency.OnValue<EncryptionMode>(encryptionMode)));

            // All three public overloads call this once per container; calling more than one
            // overload on the same container registers the same components twice.
            windsorContainer.Register(Component.For<IContractPrintoutSettingsProvider>().ImplementedBy<TechnicianXmlPrintoutSettingsProvider>());
        }
    }
}
