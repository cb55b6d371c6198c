/*
 * Holds every option the program accepts; one instance is filled by several sources in turn. Each
 * property carries both a CommandLineParser Option attribute and a Newtonsoft JsonProperty name,
 * so the same class is the parse target for command-line text and for the JSON arguments file.
 * Reference and nullable properties stay null when a source leaves them out, which is how merging
 * tells an unset value from a set one.
 */
using CommandLine;
using PRIRONOR.Certificates.Metadata;
using Newtonsoft.Json;

namespace Galroto.Arguments
{
    public class AppArguments
    {
        [JsonProperty("input")]
        [Option('i', "input", Required = false, HelpText = "Input file (XML, SQLite) path.")]
        public string InputPath { get; set; }

        [JsonProperty("type")]
        [Option('t', "type", Required = false, HelpText = "Certificate type code (ACC, XRSC, VSC, PSCR etc)")]
        public string CertificateType { get; set; }

        /// <summary>
        /// Nullable so that an absent value stays null and can later be filled from the input
        /// file's metadata.
        /// </summary>
        [JsonProperty("lang")]
        [Option('l', "lang", Required = false, HelpText = "Printout language")]
        public CertificateLanguage? Language { get; set; }

        [JsonProperty("cult")]
        [Option('c', "cult", Required = false, HelpText = "Generation culture (3 letter Windows culture code)")]
        public string Culture { get; set; }

        [JsonProperty("packageId")]
        [Option('v', "packageId", Required = false, HelpText = "Printout package id to use")]
        public string PackageId { get; set; }

        /// <summary>
        /// Kept as the raw unsplit string, for example a=1,b=2.
        /// </summary>
        [JsonProperty("addData")]
        [Option("addData", Required = false, HelpText = "Additional data in form key=value,key=value,key=value")]
        public string AdditionalData { get; set; }

        [JsonProperty("certAddDataFolderPath")]
        [Option("certAddDataFolderPath", Required = false, HelpText = "Path to the folder containing certificate's additional data files")]
        public string CertificateAdditionalDataFolderPath { get; set; }

        [JsonProperty("techId")]
        [Option("techId", Required = false, HelpText = "Technician Id.")]
        public string TechnicianId { get; set; }

        [JsonProperty("dsm2connstr")]
        [Option("dsm2connstr", Required = false, HelpText = "DSM2 database connection string with technician settings to use. Used if settings file not provided.")]
        public string Dsm2ConnectionString { get; set; }

        [JsonProperty("settingsPath")]
        [Option("settingsPath", Required = false,
            HelpText = "XML or JSON technician settings file. ")]
        public string TechnicianSettingsPath { get; set; }

        [JsonProperty("output")]
        [Option('o', "output", Required = false, HelpText = "Output (PDF) file path.")]
        public string OutputPath { get; set; }

        [JsonProperty("definitions")]
        [Option("definitions", Required = false, HelpText = "Definitions folder")]
        public string DefinitionsFolder { get; set; }

        /// <summary>
        /// A flags enum, so Mixed is the same value as File and Db combined.
        /// </summary>
        [JsonProperty("techSettingsSource")]
        [Option("techSettingsSource", Required = false, HelpText = "Technician settings source")]
        public TechSettingsSource? TechSettingsSource { get; set; }

        /// <summary>
        /// Nullable like Language, so an omitted log level stays null.
        /// </summary>
        [JsonProperty("log")]
        [Option("log", Required = false, HelpText = "Log level, one of Silent, Normal or Verbose")]
        public LogLevel? LogLevel { get; set; }

        /// <summary>
        /// A plain bool has no unset state: false from a source looks the same as an absent option,
        /// so merging only carries true forward for this and the other two flags.
        /// </summary>
        [JsonProperty("noLogo")]
        [Option("noLogo", Required = false, HelpText = "Disable logo.")]
        public bool NoLogo { get; set; }

        [JsonProperty("dryRun")]
        [Option("dryRun", Required = false, HelpText = "Perform health check.")]
        public bool DryRun { get; set; }

        [JsonProperty("preview")]
        [Option("preview", Required = false, HelpText = "Generate preview.")]
        public bool Preview { get; set; }
    }
}
