// Stand-in for the certificate printout engine (PRIRONOR.CertificatePrintouts), the maker's
// renderer, which can't be had. It loads the printout definitions, chooses the package for an
// input data file and writes a PDF of plain text lines with what the real printout would show:
// the package, the request, the input's header, the additional data, the technician settings
// that the manifest lists and the CMC records.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using MT.Certificates.Contracts.Common;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.Certificates.Metadata.Extensions;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.Exceptions;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

namespace PRIRONOR.CertificatePrintouts
{
    public interface ICertPrintoutDefinitionsReader
    {
        Task LoadDefinitionsAsync(string definitionsFolder, bool searchNestedFolders, bool throwOnInvalidManifest);
    }

    public interface ICertPrintoutProcessManager
    {
        Task<ICertPrintoutProcess> CreateCertPrintoutProcess(CreateCertPrintoutProcessRequest request);

        Task<ICertPrintoutProcess> CreateCertPrintoutProcess(PrintoutPackageId packageId, CreateCertPrintoutProcessRequest request);
    }

    public interface ICertPrintoutProcess
    {
        Task Generate(IContractPrintoutUserIdentity userIdentity, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Gives, for a printout package, the assemblies whose installers register its extra services
    /// (such as ICmcDataProvider) and the objects those services are built from.
    /// </summary>
    public interface IAdditionalDependencyProvider
    {
        string[] GetAssembliesFor(PrintoutManifest manifest);

        object[] GetServicesFor(PrintoutManifest manifest);
    }

    public class CreateCertPrintoutProcessRequest
    {
        public CreateCertPrintoutProcessRequest(IDictionary<string, object> additionalData)
        {
            AdditionalData = additionalData ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> AdditionalData { get; }
        public CertificateLanguage Language { get; set; }
        public string CertificateType { get; set; }
        public string CultureName { get; set; }
        public string DataPath { get; set; }
        public Stream OutputStream { get; set; }
    }

    public class EngineInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<ICertPrintoutDefinitionsReader, CertPrintoutDefinitions>().ImplementedBy<CertPrintoutDefinitions>().LifestyleSingleton(),
                Component.For<ICertPrintoutProcessManager>().ImplementedBy<CertPrintoutProcessManager>());
        }
    }

    public class CertPrintoutDefinitions : ICertPrintoutDefinitionsReader
    {
        private readonly IManifestReader _manifestReader;

        public CertPrintoutDefinitions(IManifestReader manifestReader)
        {
            _manifestReader = manifestReader;
        }

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public IList<PrintoutManifest> Manifests { get; private set; } = new List<PrintoutManifest>();

        /// <summary>
        /// Reads the manifest of each package folder; a folder without a readable manifest is
        /// skipped with a warning unless throwOnInvalidManifest is set.
        /// </summary>
        public Task LoadDefinitionsAsync(string definitionsFolder, bool searchNestedFolders, bool throwOnInvalidManifest)
        {
            var manifests = new List<PrintoutManifest>();
            var option = searchNestedFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (var folder in Directory.GetDirectories(definitionsFolder, "*", option))
            {
                try
                {
                    manifests.Add(_manifestReader.Read(folder));
                }
                catch (Exception ex) when (!throwOnInvalidManifest)
                {
                    Logger.Warn($"Printout package in {folder} skipped: {ex.Message}");
                }
            }

            Manifests = manifests;
            return Task.CompletedTask;
        }
    }

    public class CertPrintoutProcessManager : ICertPrintoutProcessManager
    {
        private readonly IKernel _kernel;
        private readonly CertPrintoutDefinitions _definitions;
        private readonly ICertificateMetadataReader _metadataReader;

        public CertPrintoutProcessManager(IKernel kernel, CertPrintoutDefinitions definitions, ICertificateMetadataReader metadataReader)
        {
            _kernel = kernel;
            _definitions = definitions;
            _metadataReader = metadataReader;
        }

        public Task<ICertPrintoutProcess> CreateCertPrintoutProcess(CreateCertPrintoutProcessRequest request)
        {
            return Create(null, request);
        }

        public Task<ICertPrintoutProcess> CreateCertPrintoutProcess(PrintoutPackageId packageId, CreateCertPrintoutProcessRequest request)
        {
            return Create(packageId, request);
        }

        private Task<ICertPrintoutProcess> Create(PrintoutPackageId packageId, CreateCertPrintoutProcessRequest request)
        {
            var metadata = _metadataReader.ReadCertificateMetadata(request.DataPath, true);

            if (string.IsNullOrEmpty(metadata.ModelVersion))
            {
                throw new InvalidDataXmlException($"The root of {request.DataPath} carries no modelVersion");
            }

            var manifest = packageId == null
                ? Choose(request.CertificateType, metadata.ModelVersion)
                : _definitions.Manifests.FirstOrDefault(x => x.Id == packageId)
                  ?? throw new MissingPrintoutVersionException(packageId.Name, packageId.Version.ToString());
            if (!manifest.Languages.Contains(request.Language))
            {
                throw new PrintoutLanguageNotSupportedException(manifest.Name, manifest.Version.ToString(), request.Language.ToString());
            }

            return Task.FromResult<ICertPrintoutProcess>(new CertPrintoutProcess(_kernel, manifest, request, metadata));
        }

        /// <summary>
        /// The newest package of the certificate type that supports the input's model version.
        /// </summary>
        private PrintoutManifest Choose(string certificateType, string modelVersion)
        {
            var ofType = _definitions.Manifests
                .Where(x => string.Equals(x.CertificateType, certificateType, StringComparison.OrdinalIgnoreCase))
                .ToList();
            if (ofType.Count == 0)
            {
                throw new UnknownPrintoutException(certificateType);
            }

            return ofType.Where(x => x.ModelVersions.Contains(modelVersion)).OrderByDescending(x => x.Version).FirstOrDefault()
                   ?? throw new MissingPrintoutVersionException(ofType[0].Name, modelVersion);
        }
    }

    public class CertPrintoutProcess : ICertPrintoutProcess
    {
        private readonly IKernel _kernel;
        private readonly PrintoutManifest _manifest;
        private readonly CreateCertPrintoutProcessRequest _request;
        private readonly CertificateMetadata _metadata;

        public CertPrintoutProcess(IKernel kernel, PrintoutManifest manifest, CreateCertPrintoutProcessRequest request, CertificateMetadata metadata)
        {
            _kernel = kernel;
            _manifest = manifest;
            _request = request;
            _metadata = metadata;
        }

        /// <summary>
        /// The package's extra services live in a child container of the program's, so they see
        /// the program's registrations and are dropped with the printout.
        /// </summary>
        public Task Generate(IContractPrintoutUserIdentity userIdentity, CancellationToken cancellationToken)
        {
            var dependencies = _kernel.Resolve<IAdditionalDependencyProvider>();
            using var child = new WindsorContainer();
            _kernel.AddChildKernel(child.Kernel);
            try
            {
                foreach (var assemblyPath in dependencies.GetAssembliesFor(_manifest))
                {
                    child.Install(FromAssembly.Instance(Assembly.LoadFrom(assemblyPath)));
                }

                foreach (var service in dependencies.GetServicesFor(_manifest))
                {
                    child.Register(Component.For(service.GetType().GetInterfaces().Prepend(service.GetType())).Instance(service));
                }

                var header = _metadata.Header;
                var lines = new List<string>
                {
                    $"Printout {_manifest.Id}",
                    $"Certificate type: {_request.CertificateType}",
                    $"Language: {_request.Language}",
                    $"Culture: {_request.CultureName}",
                    $"Technician: {userIdentity.UserId}",
                };
                if (userIdentity.IsPreview)
                {
                    lines.Insert(0, "PREVIEW");
                }

                lines.Add($"Header: type {header.ServiceDocumentType}, technician {header.Technician.Id}, language {header.DocumentLanguage}, " +
                          $"customer location {header.CustomerLocationNumber}, service provider {header.ServiceProviderNumber}");
                lines.AddRange(_request.AdditionalData.Select(x => $"Data {x.Key} = {x.Value}"));

                var settings = child.Resolve<IContractPrintoutSettingsProvider>();
                lines.AddRange(_manifest.Settings.Select(x =>
                    $"Setting {x.Collection}/{x.Name} = {settings.GetSettingValue<string>(x.Collection, x.Name, userIdentity)}"));

                if (_manifest.PrintsCmcData)
                {
                    var cmcRecords = child.Resolve<ICmcDataProvider>()
                        .GetCalibrationAndMeasurementCapabilities(header.CustomerLocationNumber, header.ServiceProviderNumber);
                    lines.AddRange(cmcRecords.Select(x =>
                        $"CMC {x.ServerCmcId} of {x.ServiceProviderNumber}{(x.Deleted ? " (deleted)" : "")}: over {x.TestLoadMoreThanValue} {x.UnitOfMeasureMoreThan}" +
                        $" up to {x.TestLoadLessThanOrEqualValue} {x.UnitOfMeasureLessThanOrEqual}, step {x.StepValue} {x.StepUnitOfMeasure}," +
                        $" linear {x.LinearInterceptValue} {x.LinearInterceptUnitOfMeasure} slope {x.LinearSlopeValue}," +
                        $" interpolation {x.InterpolationValue1} {x.InterpolationUnitOfMeasure1} / {x.InterpolationValue2} {x.InterpolationUnitOfMeasure2}," +
                        $" substitution {x.Substitution}, weight set {x.WeightSetType} {x.WeightSetClass}"));
                }

                cancellationToken.ThrowIfCancellationRequested();
                PlainTextPdf.Write(_request.OutputStream, lines);
            }
            finally
            {
                _kernel.RemoveChildKernel(child.Kernel);
            }

            return Task.CompletedTask;
        }
    }
}

namespace PRIRONOR.CertificatePrintouts.Exceptions
{
    public class InvalidDataXmlException : Exception
    {
        public InvalidDataXmlException(string message) : base(message)
        {
        }
    }

    public class UnknownPrintoutException : Exception
    {
        public UnknownPrintoutException(string certificateType) : base($"No printout for certificate type {certificateType}")
        {
            CertificateType = certificateType;
        }

        public string CertificateType { get; }
    }
}
