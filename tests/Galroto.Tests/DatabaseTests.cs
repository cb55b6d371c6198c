/*
 * Checks the paths that read the DSM2 database served to the tests. A Db job takes the
 * technician's details, settings and CMC records from the database, while a Mixed job takes
 * settings from the XML file and CMC records from the database. The CMC provider and the settings
 * provider are also called directly, checking how records are selected and what unknown
 * collections or technicians give.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Galroto.AdditionalDependencies.Db;
using Galroto.AdditionalDependencies.Db.Cmc;
using Galroto.Arguments;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using Xunit;
using static Galroto.Tests.Galroto;

namespace Galroto.Tests
{
    [Collection("Program")]
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit fills this constructor argument with a fixture of the Program collection, shared
        /// by the tests of that collection.
        /// </summary>
        private readonly Dsm2Database _database;

        public DatabaseTests(Dsm2Database database)
        {
            _database = database;
        }

        [Fact]
        public void DbJobPrintsTheTechniciansDetailsSettingsAndCmcRecordsFromTheDatabase()
        {
            var output = Path.Combine(TempFolder(), "out.pdf");

            // Dropping --settingsPath means the first name Bruno can only come from the database;
            // the Mixed job keeps the XML path and expects Ada.
            var result = Run(FileJob(output, "--techSettingsSource", "Db", "--settingsPath", null, "--dsm2connstr", _database.ConnectionString));

            Assert.Equal(0, result.Code);
            var pdf = Pdf(output);
            Assert.Contains("Setting UserDetails/FirstName = Bruno", pdf);
            Assert.Contains("Setting ACC Settings/CoverageFactor = 3", pdf);
            Assert.Contains("CMC 21 of SP-100: over 0 g up to 220 g, step 0.1 mg, linear 0.05 mg slope 0.000002", pdf);
            Assert.Contains("CMC 22 of SP-200", pdf);
        }

        [Fact]
        public void MixedJobPrintsXmlSettingsAndDatabaseCmcRecords()
        {
            var output = Path.Combine(TempFolder(), "out.pdf");

            var result = Run(FileJob(output, "--techSettingsSource", "Mixed", "--dsm2connstr", _database.ConnectionString));

            Assert.Equal(0, result.Code);
            var pdf = Pdf(output);
            Assert.Contains("Setting UserDetails/FirstName = Ada", pdf);
            Assert.Contains("CMC 21 of SP-100", pdf);
            Assert.Contains("CMC 22 of SP-200", pdf);
            Assert.DoesNotContain("CMC 11", pdf);
        }

        [Fact]
        public void CmcRecordsComeByServiceProviderElseThroughTheLocationsTerritoryAndBusinessGroup()
        {
            var provider = new DatabaseCmcDataProvider(new AdditionalDependenciesSettings(_database.ConnectionString));

            // Without a service provider, location CL-100 yields records 21 and 22; they are
            // sorted because the provider's order isn't asserted.
            Assert.Equal(new[] { 21, 22 }, provider.GetCalibrationAndMeasurementCapabilities("CL-100", null).Select(x => x.ServerCmcId).OrderBy(x => x));
            // Naming service provider SP-200 narrows the result to exactly record 22, whose fields
            // are compared at once as one tuple.
            var bySp = Assert.Single(provider.GetCalibrationAndMeasurementCapabilities("CL-100", "SP-200"));
            Assert.Equal((22, "SP-200", 6200m, true, "F1"), (bySp.ServerCmcId, bySp.ServiceProviderNumber, bySp.TestLoadLessThanOrEqualValue.Value, bySp.Substitution, bySp.WeightSetType));
            // An unknown location gives an empty result, not an exception.
            Assert.Empty(provider.GetCalibrationAndMeasurementCapabilities("CL-999", null));
        }

        [Fact]
        public void TechnicianSettingsProviderReadsEachCollectionAndRejectsUnknownOnes()
        {
            // The database context is installed with the connection string and technician T1001
            // before the settings provider and the technician identity are resolved from the
            // container.
            using var bootstrap = new Bootstrap();
            bootstrap.InstallDbContext(new AppArguments { Dsm2ConnectionString = _database.ConnectionString, TechnicianId = "T1001" });
            var settings = bootstrap.Resolve<IContractPrintoutSettingsProvider>();
            var technician = bootstrap.Resolve<IContractPrintoutUserIdentity>();

            Assert.Equal("Brandt", settings.GetSettingValue<string>("UserDetails", "LastName", technician));
            Assert.Equal(1, settings.GetSettingValue<int?>("UserDetails", "DefaultServiceProvider", technician));
            Assert.Equal("bruno.brandt@example.com", settings.GetSettingValue<string>("UserDetails", "Email", technician));
            Assert.Equal("Calibration certificate (DSM2)", settings.GetSettingValue<string>("ACC Settings", "ReportTitle", technician));
            Assert.Equal(3, settings.GetSettingValue<int>("ACC Settings", "CoverageFactor", technician));
            Assert.StartsWith(Assembly.GetEntryAssembly().GetName().Name + " ", settings.GetSettingValue<string>("Application", "ExecutingApplicationName", technician));
            // A collection the provider doesn't serve gives null, as does an unknown technician;
            // an unknown collection or an unknown UserDetails setting throws
            // NotImplementedException instead.
            Assert.Null(settings.GetSettingValue<string>("X-Ray Settings", "ReportTitle", technician));
            Assert.Null(settings.GetSettingValue<string>("UserDetails", "LastName", new BaseContractUserIdentity("T9999")));
            Assert.Throws<NotImplementedException>(() => settings.GetSettingValue<string>("Sound Settings", "Volume", technician));
            Assert.Throws<NotImplementedException>(() => settings.GetSettingValue<string>("UserDetails", "SalesOrg", technician));
        }
    }
}
