/*
 * Runs the program with command lines built from one complete argument set and checks its exit
 * code and output. Each missing, wrong or unknown argument must give the incorrect-argument exit
 * code and an "Arguments error:" line naming the problem. An args.json beside the program supplies
 * values, and the command line overrides them. The log level decides which tagged lines appear,
 * and a separate test checks when the logo with the version is printed.
 */
using System.IO;
using System.Linq;
using Xunit;
using static Galroto.Tests.Galroto;

namespace Galroto.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so the args.json that one test
    /// writes beside the program can't be read by a run in another test of this collection.
    /// </summary>
    [Collection("Program")]
    public class ArgumentsTests
    {
        /// <summary>
        /// Every option here is followed by exactly one value, 16 entries in all, so removing two
        /// entries from an option's index drops exactly that option and its value.
        /// </summary>
        private static readonly string[] Complete =
        {
            "-i", "in.xml", "-t", "ACC", "-l", "English", "-o", "out.pdf", "--definitions", "defs",
            "--log", "Normal", "--techSettingsSource", "File", "--settingsPath", "s.xml",
        };

        /// <summary>
        /// The first argument names the option whose pair is removed ("" removes none), and the
        /// rest are option/value pairs applied afterwards; for example "--techSettingsSource", "Db"
        /// replaces the File pair, so with no --techId the technicianId error is expected, and
        /// adding "--techId", "T1" moves the expected error on to the connection string.
        /// </summary>
        [Theory]
        [InlineData("-i", "input required")]
        [InlineData("-t", "type required")]
        [InlineData("-l", "language required")]
        [InlineData("--techSettingsSource", "techSettingsSource required")]
        [InlineData("--settingsPath", "When techSettingsSource is set to File technicianSettingsPath argument required")]
        [InlineData("-o", "output required")]
        [InlineData("--definitions", "definitionsFolder required")]
        [InlineData("--log", "log required")]
        [InlineData("", "packageId is incorrect", "-v", "ACC-Standard")]
        [InlineData("", "When techSettingsSource is set to Db technicianId argument required", "--techSettingsSource", "Db")]
        [InlineData("", "When techSettingsSource is set to Db dsm2ConnectionString argument required", "--techSettingsSource", "Db", "--techId", "T1")]
        [InlineData("", "When techSettingsSource is set to Mixed dsm2ConnectionString argument required", "--techSettingsSource", "Mixed", "--techId", "T1")]
        [InlineData("", "When techSettingsSource is set to Mixed technicianSettingsPath argument required", "--techSettingsSource", "Mixed", "--techId", "T1", "--dsm2connstr", "C", "--settingsPath", null)]
        [InlineData("", "CommandLine.UnknownOptionError", "--colour", "red")]
        [InlineData("", "CommandLine.BadFormatConversionError", "--log", "Loud")]
        public void WrongOrMissingArgumentGivesArgumentsErrorAndItsCode(string dropped, string message, params string[] changes)
        {
            var args = Complete.ToList();
            // The guard matters because IndexOf("") would give -1 and RemoveRange would throw.
            if (dropped != "")
            {
                args.RemoveRange(args.IndexOf(dropped), 2);
            }

            for (var i = 0; i < changes.Length; i += 2)
            {
                // Options and values are distinct strings in Complete, so this finds the option
                // itself; -1 means the option is new ("--colour") and its pair is only appended.
                var at = args.IndexOf(changes[i]);
                if (at >= 0)
                {
                    args.RemoveRange(at, 2);
                }

                // A null value leaves the option removed, as in the Mixed case, where
                // "--settingsPath", null drops s.xml so the settings path error is the one
                // expected.
                if (changes[i + 1] != null)
                {
                    args.AddRange(new[] { changes[i], changes[i + 1] });
                }
            }

            var result = Run(args.ToArray());

            Assert.Equal((int)ExitCode.IncorrectArgument, result.Code);
            // Contains, not Equal, because the error stream may carry more than this one line.
            Assert.Contains($"Arguments error: {message}", result.Error);
        }

        [Fact]
        public void ArgsJsonBesideTheProgramIsReadAndTheCommandLineWins()
        {
            var output = Path.Combine(TempFolder(), "out.pdf");
            // Written beside the program's assembly and deleted in the finally block, so later
            // runs in the collection don't read it.
            var argsJson = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "args.json");
            File.WriteAllText(argsJson, Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                definitions = Repo("examples/definitions"),
                lang = "German",
                cult = "fra",
                noLogo = true,
            }));
            try
            {
                // --definitions and --noLogo are dropped from the job, so those two come only from
                // args.json; -l English and -c deu are given on the command line, and the
                // assertions expect them to win over German and fra from the file.
                var result = Run(FileJob(output, "--definitions", null, "--noLogo", null, "-l", "English", "-c", "deu"));

                Assert.Equal(0, result.Code);
                Assert.Contains("Language: English", Pdf(output));
                Assert.Contains("Culture: deu", Pdf(output));
                // No logo line is expected, because noLogo reaches the program only through
                // args.json.
                Assert.DoesNotContain(@"\____|", result.Out);
            }
            finally
            {
                File.Delete(argsJson);
            }
        }

        /// <summary>
        /// Each row gives a level, a tag that must appear at that level and the tag of the next
        /// more detailed level, which must not; for example Silent shows [FTL] but not [INF].
        /// </summary>
        [Theory]
        [InlineData("Silent", "[FTL]", "[INF]")]
        [InlineData("Normal", "[INF]", "[DBG]")]
        [InlineData("Verbose", "[DBG]", "[VRB]")]
        public void LogLevelSetsWhichLinesShow(string level, string shown, string hidden)
        {
            var folder = TempFolder();
            var failing = Path.Combine(folder, "input.xml");
            // Input that is not XML makes the run fail, so it writes lines at several levels to
            // test against.
            File.WriteAllText(failing, "not xml");

            var result = Run(FileJob(Path.Combine(folder, "out.pdf"), "--log", level, "-i", failing, "-t", "ACC", "-l", "English", "--techId", "T1001"));

            // Output and error are checked together because the tests don't fix which stream each
            // level goes to.
            Assert.Contains(shown, result.Out + result.Error);
            Assert.DoesNotContain(hidden, result.Out + result.Error);
        }

        [Fact]
        public void LogoWithTheVersionIsPrintedUnlessNoLogo()
        {
            var output = Path.Combine(TempFolder(), "out.pdf");
            // The last row of the logo is followed by the assembly's version.
            var logo = @"\____|\__,_|_|_|  \___/ \__\___/   " + typeof(Program).Assembly.GetName().Version;

            // A run that passes "--noLogo" with a null value expects the logo, and the plain
            // FileJob run expects none.
            Assert.Contains(logo, Run(FileJob(output, "--noLogo", null)).Out);
            Assert.DoesNotContain(@"\____|", Run(FileJob(output)).Out);
        }
    }
}
