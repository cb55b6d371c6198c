/*
 * These tests run the program end to end through Run with argument lists built by FileJob. Some
 * write their own input, settings or definition files into a fresh temp folder first. Each then
 * checks the exit code and reads the produced PDF as Latin-1 text, looking for expected lines. The
 * "Program" collection makes them run one at a time with the other tests that call Program.Main.
 */
using System;
using System.IO;
using System.Linq;
using Galroto.Arguments;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using Xunit;
using static Galroto.Tests.Galroto;

namespace Galroto.Tests
{
    [Collection("Program")]
    public class FilePrintoutTests
    {
        /// <summary>
        /// Builds a minimal certificate in input.xml. The default modelVersion begins with a space
        /// so it forms an attribute, and "" drops the attribute. serviceProvider is inserted
        /// unchanged at the end of the Header element.
        /// </summary>
        private static string Input(string folder, string modelVersion = " modelVersion=\"2.0\"", string serviceProvider = "") =>
            WriteFile(folder, "input.xml",
                $"<Certificate{modelVersion}><Header><ServiceDocumentType>ACC</ServiceDocumentType><DocumentLanguage>English</DocumentLanguage>" +
                $"<Technician><Id>T1001</Id></Technician><CustomerLocationNumber>CL-100</CustomerLocationNumber>{serviceProvider}</Header></Certificate>");

        private static string WriteFile(string folder, string name, string content)
        {
            var path = Path.Combine(folder, name);
            // Creates the parent folders first, so nested names such as "data/certificate.order"
            // can be written.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void FileJobPrintsTheHeaderSettingsAdditionalDataAndTheLocationsCmcRecords()
        {
            var folder = TempFolder();
            var output = Path.Combine(folder, "out.pdf");
            // The asserts below expect each of these contents to appear verbatim, as "Data order =
            // …" and "Data batch = …".
            WriteFile(folder, "data/certificate.order", "{\"orderNumber\": \"SO-4711\"}");
            WriteFile(folder, "data/certificate.batch", "{\"lot\": 8}");

            // In --addData, pairs are separated by ";", and the backslash keeps the semicolon
            // inside note, giving "a;b". The X-Correlation-Id value corr-42 is expected on every
            // log line.
            var result = Run(FileJob(output, "--log", "Verbose", "--addData", @"X-Correlation-Id=corr-42;batch=7;note=a\;b",
                "--certAddDataFolderPath", Path.Combine(folder, "data")));

            Assert.Equal(0, result.Code);
            var logLines = result.Out.Split('\n').Where(x => x.StartsWith("[")).ToList();
            // Assert.All passes on an empty list, so this count keeps the correlation check from
            // holding trivially.
            Assert.True(logLines.Count > 3);
            Assert.All(logLines, x => Assert.Contains("[corr-42]", x));
            var pdf = Pdf(output);
            Assert.StartsWith("%PDF-1.4", pdf);
            foreach (var line in new[]
                     {
                         "Printout ACC-Standard.1.0", "Certificate type: ACC", "Language: English", "Technician: T1001",
                         "Data note = a;b", "Data order = {\"orderNumber\": \"SO-4711\"}", "Data batch = {\"lot\": 8}",
                         "Setting UserDetails/FirstName = Ada", "Setting ACC Settings/ReportTitle = Calibration certificate",
                         "Setting ACC Settings/CoverageFactor = 2", "CMC 11 of SP-100: over 0 g up to 220 g",
                     })
            {
                Assert.Contains(line, pdf);
            }

            // CMC 12 belongs to SP-200 (see the next test), so its absence shows that records of
            // other providers are left out.
            Assert.DoesNotContain("CMC 12", pdf);
            // No --preview is given, so the printout must not carry the preview marking.
            Assert.DoesNotContain("PREVIEW", pdf);
        }

        [Fact]
        public void InputsServiceProviderSelectsThatProvidersXmlCmcRecords()
        {
            var folder = TempFolder();
            var output = Path.Combine(folder, "out.pdf");

            // Replaces the example input with one naming SP-200, which moves the selected CMC
            // records from 11 to 12.
            var result = Run(FileJob(output, "-i", Input(folder, serviceProvider: "<ServiceProviderNumber>SP-200</ServiceProviderNumber>")));

            Assert.Equal(0, result.Code);
            Assert.Contains("CMC 12 of SP-200", Pdf(output));
            Assert.DoesNotContain("CMC 11", Pdf(output));
        }

        [Fact]
        public void PackageIdTakesThatPackageElseTheModelVersionChooses()
        {
            var folder = TempFolder();
            var output = Path.Combine(folder, "out.pdf");
            // WriteFile with empty content only creates the folder and the target file, and
            // File.Copy then overwrites it with the real manifest.
            File.Copy(Repo("examples/definitions/ACC-Standard/manifest.xml"), WriteFile(folder, "defs/ACC-Standard/manifest.xml", ""), true);
            WriteFile(folder, "defs/ACC-Legacy/manifest.xml",
                "<PrintoutManifest name=\"ACC-Legacy\" version=\"3.0\" certificateType=\"ACC\"><ModelVersion>1.0</ModelVersion><Language>English</Language></PrintoutManifest>");
            var definitions = Path.Combine(folder, "defs");

            // -v names a package as name.version; the second run leaves it out, and the choice is
            // expected to land on ACC-Standard rather than the Legacy manifest declaring model
            // version 1.0.
            Assert.Equal(0, Run(FileJob(output, "--definitions", definitions, "-v", "ACC-Legacy.3.0")).Code);
            Assert.Contains("Printout ACC-Legacy.3.0", Pdf(output));
            Assert.Equal(0, Run(FileJob(output, "--definitions", definitions)).Code);
            Assert.Contains("Printout ACC-Standard.1.0", Pdf(output));
        }

        [Fact]
        public void PreviewIsMadeForThePreviewIdentity()
        {
            var output = Path.Combine(TempFolder(), "out.pdf");

            // An empty value makes FileJob pass --preview as a bare flag.
            Assert.Equal(0, Run(FileJob(output, "--preview", "")).Code);
            Assert.Contains("(PREVIEW)", Pdf(output));
        }

        [Fact]
        public void EncryptedSettingsFileIsDetectedAndRead()
        {
            var folder = TempFolder();
            var output = Path.Combine(folder, "out.pdf");
            // The example settings XML, Base64-encoded under a .enc name, must still be recognised
            // and read.
            var settings = WriteFile(folder, "settings.enc", Convert.ToBase64String(File.ReadAllBytes(Repo("examples/technician-settings.xml"))));

            Assert.Equal(0, Run(FileJob(output, "--settingsPath", settings)).Code);
            Assert.Contains("Setting UserDetails/LastName = Keller", Pdf(output));
        }

        [Fact]
        public void XmlSettingReadsOneAsTrueAlsoForANullableBool()
        {
            var settingsPath = WriteFile(TempFolder(), "settings.xml",
                "<DRM><ApplicationSettings><Application><View Name=\"ACC Settings\"><PrintLogo>1</PrintLogo></View></Application></ApplicationSettings></DRM>");
            using var bootstrap = new Bootstrap();
            // Installs the XML context straight from AppArguments without going through
            // Program.Main, and the using disposes the bootstrap.
            bootstrap.InstallXmlContext(new AppArguments { TechnicianSettingsPath = settingsPath, TechnicianId = "T1001" });

            // The stored text is "1", not "true", yet asking for bool? must give true.
            Assert.True(bootstrap.Resolve<IContractPrintoutSettingsProvider>().GetSettingValue<bool?>("ACC Settings", "PrintLogo", bootstrap.Resolve<IContractPrintoutUserIdentity>()));
        }

        /// <summary>
        /// Each row breaks exactly one thing: unparsable content, a missing modelVersion attribute,
        /// an unknown type, an unmatched model version, or an unsupported language.
        /// </summary>
        [Theory]
        [InlineData("not xml", "ACC", "English", ExitCode.InvalidDataParse)]
        [InlineData("", "ACC", "English", ExitCode.MissingModelVersion)]
        [InlineData(" modelVersion=\"2.0\"", "XRSC", "English", ExitCode.UnknownPrintout)]
        [InlineData(" modelVersion=\"9.9\"", "ACC", "English", ExitCode.MissingPrintoutForDataModel)]
        [InlineData(" modelVersion=\"2.0\"", "ACC", "Chinese", ExitCode.LanguageNotSupported)]
        public void EachGenerationFailureGivesItsExitCode(string modelVersion, string type, string language, ExitCode expected)
        {
            var folder = TempFolder();
            // "not xml" is a marker for writing raw text instead of a certificate; any other value
            // becomes the modelVersion attribute text.
            var input = modelVersion == "not xml" ? WriteFile(folder, "input.xml", "not xml") : Input(folder, modelVersion);

            var result = Run(FileJob(Path.Combine(folder, "out.pdf"), "-i", input, "-t", type, "-l", language, "--techId", "T1001"));

            Assert.Equal((int)expected, result.Code);
        }
    }
}
