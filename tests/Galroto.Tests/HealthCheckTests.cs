using System.IO;
using Xunit;
using static Galroto.Tests.Galroto;

namespace Galroto.Tests
{
    [Collection("Program")]
    public class HealthCheckTests
    {
        private readonly Dsm2Database _database;

        public HealthCheckTests(Dsm2Database database)
        {
            _database = database;
        }

        [Theory]
        [InlineData("--log", "Normal", 0, "")]
        [InlineData("--definitions", "no-such-folder", 1, "Directory no-such-folder does not exist.")]
        [InlineData("--settingsPath", "no-such-file.xml", 1, "Settings file no-such-file.xml does not exist.")]
        public void FileDryRunChecksTheDefinitionsFolderAndTheSettingsFile(string option, string value, int code, string text)
        {
            // -i and -o are dropped, and the relative out.pdf path must not appear, showing that a
            // dry run writes no PDF.
            var result = Run(FileJob("out.pdf", "--dryRun", "", "-i", null, "-o", null, option, value));

            Assert.Equal(code, result.Code);
            Assert.Equal(text, result.Out.Trim());
            Assert.False(File.Exists("out.pdf"));
        }

        [Fact]
        public void DbAndMixedDryRunAnswerWhileTheDatabaseRunsAndNameTheFailureWhenNot()
        {
            // A connection string to a port where nothing listens, for the connection failure
            // case.
            var closed = Dsm2Database.ConnectionStringFor(Dsm2Database.ClosedPort());

            Assert.Equal(0, Run(FileJob("out.pdf", "--dryRun", "", "--techSettingsSource", "Db", "--settingsPath", null, "--dsm2connstr", _database.ConnectionString)).Code);
            Assert.Equal(0, Run(FileJob("out.pdf", "--dryRun", "", "--techSettingsSource", "Mixed", "--dsm2connstr", _database.ConnectionString)).Code);
            var failed = Run(FileJob("out.pdf", "--dryRun", "", "--techSettingsSource", "Db", "--dsm2connstr", closed));
            Assert.Equal(1, failed.Code);
            Assert.StartsWith("Unable to connect to database.", failed.Out);

            using var withoutTables = new SqlServerStandIn.TdsServer(0);
            var failedQuery = Run(FileJob("out.pdf", "--dryRun", "", "--techSettingsSource", "Db", "--dsm2connstr", Dsm2Database.ConnectionStringFor(withoutTables.Port)));
            Assert.Equal(1, failedQuery.Code);
            Assert.Contains("no such table: CalibrationAndMeasurementCapability", failedQuery.Out);
        }
    }
}
