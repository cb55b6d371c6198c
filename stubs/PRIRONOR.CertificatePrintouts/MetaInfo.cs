// Stand-in for the certificate printout engine (PRIRONOR.CertificatePrintouts), the maker's
// renderer, which can't be had: printout package ids and manifests.
//
// Printout definitions folder: one sub-folder per printout package, each with a manifest.xml:
//   <PrintoutManifest name="ACC-Standard" version="1.0" certificateType="ACC" printsCmcData="true">
//     <ModelVersion>2.0</ModelVersion>                          one per supported model version
//     <Language>English</Language>                              one per CertificateLanguage supported
//     <Setting collection="UserDetails" name="FirstName" />     one per technician setting printed
//   </PrintoutManifest>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// A printout package's id; its text form is the name, a dot and the version, e.g. ACC-Standard.1.0.
    /// </summary>
    public sealed record PrintoutPackageId(string Name, Version Version)
    {
        public static bool TryParse(string text, out PrintoutPackageId packageId)
        {
            packageId = null;
            var dot = text?.IndexOf('.') ?? -1;
            if (dot <= 0 || !Version.TryParse(text.Substring(dot + 1), out var version))
            {
                return false;
            }

            packageId = new PrintoutPackageId(text.Substring(0, dot), version);
            return true;
        }

        public static PrintoutPackageId Parse(string text)
        {
            return TryParse(text, out var packageId) ? packageId : throw new FormatException($"'{text}' is not a printout package id");
        }

        public override string ToString() => $"{Name}.{Version}";
    }

    public interface IManifestReader
    {
        /// <summary>
        /// Reads the manifest of a printout package, given its folder or its manifest file.
        /// </summary>
        PrintoutManifest Read(string path);
    }

    public interface IManifestReaderFactory
    {
        /// <summary>
        /// Gives the reader for the format of one manifest file.
        /// </summary>
        IManifestReader Create(string manifestPath);
    }

    public class ManifestReaderFactory : IManifestReaderFactory
    {
        public IManifestReader Create(string manifestPath)
        {
            return string.Equals(Path.GetExtension(manifestPath), ".xml", StringComparison.OrdinalIgnoreCase)
                ? new XmlManifestReader()
                : throw new NotSupportedException($"No manifest reader for {manifestPath}");
        }
    }

    /// <summary>
    /// Finds the manifest file of a package folder and reads it with the reader for its format.
    /// </summary>
    public class ManifestReaderManager : IManifestReader
    {
        private readonly IManifestReaderFactory _factory;

        public ManifestReaderManager(IManifestReaderFactory factory)
        {
            _factory = factory;
        }

        public PrintoutManifest Read(string path)
        {
            var file = Directory.Exists(path) ? Directory.GetFiles(path, "manifest.*").FirstOrDefault() : path;
            if (file == null)
            {
                throw new FileNotFoundException($"No manifest in {path}");
            }

            return _factory.Create(file).Read(file);
        }
    }

    internal class XmlManifestReader : IManifestReader
    {
        public PrintoutManifest Read(string path)
        {
            var root = XDocument.Load(path).Root;
            return new PrintoutManifest
            {
                Name = (string)root.Attribute("name"),
                Version = Version.Parse((string)root.Attribute("version")),
                CertificateType = (string)root.Attribute("certificateType"),
                PrintsCmcData = (bool?)root.Attribute("printsCmcData") ?? false,
                ModelVersions = root.Elements("ModelVersion").Select(x => x.Value).ToList(),
                Languages = root.Elements("Language").Select(x => Enum.Parse<CertificateLanguage>(x.Value)).ToList(),
                Settings = root.Elements("Setting").Select(x => new PrintoutSetting((string)x.Attribute("collection"), (string)x.Attribute("name"))).ToList(),
            };
        }
    }
}

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    public class PrintoutManifest
    {
        public string Name { get; set; }
        public Version Version { get; set; }
        public string CertificateType { get; set; }
        public bool PrintsCmcData { get; set; }
        public IList<string> ModelVersions { get; set; }
        public IList<CertificateLanguage> Languages { get; set; }
        public IList<PrintoutSetting> Settings { get; set; }

        public PrintoutPackageId Id => new PrintoutPackageId(Name, Version);
    }

    public record PrintoutSetting(string Collection, string Name);
}

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Exceptions
{
    public class MissingPrintoutVersionException : Exception
    {
        public MissingPrintoutVersionException(string packageName, string printoutVersion)
            : base($"No printout {packageName} for model version {printoutVersion}")
        {
            PackageName = packageName;
            PrintoutVersion = printoutVersion;
        }

        public string PackageName { get; }
        public string PrintoutVersion { get; }
    }

    public class PrintoutLanguageNotSupportedException : Exception
    {
        public PrintoutLanguageNotSupportedException(string printoutName, string printoutVersion, string languageCode)
            : base($"Printout {printoutName}.{printoutVersion} does not support language {languageCode}")
        {
            PrintoutName = printoutName;
            PrintoutVersion = printoutVersion;
            LanguageCode = languageCode;
        }

        public string PrintoutName { get; }
        public string PrintoutVersion { get; }
        public string LanguageCode { get; }
    }
}
