/*
 * Supplies a printout with database-backed extras: the location of the assembly that contains the
 * database data provider, and a settings object carrying the connection string.
 */
using System;
using PRIRONOR.CertificatePrintouts;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;
using Galroto.AdditionalDependencies.Db;
using Galroto.AdditionalDependencies.Db.Cmc;

namespace Galroto.Services
{
    public class DbAdditionalDependencyProvider: IAdditionalDependencyProvider
    {
        private readonly string _dbConnectionString;


        public DbAdditionalDependencyProvider(string dbConnectionString)
        {
            // An empty string is rejected too, with the same exception type as null.
            if(string.IsNullOrEmpty(dbConnectionString)) throw new ArgumentNullException(nameof(dbConnectionString));
            _dbConnectionString = dbConnectionString;
        }

        public string[] GetAssembliesFor(PrintoutManifest manifest)
        {
            // The manifest is only checked for null; every manifest gets the same single assembly
            // path.
            if (manifest == null) throw new ArgumentNullException(nameof(manifest));

            return new[]
            {
                typeof(DatabaseCmcDataProvider).Assembly.Location
            };
        }

        public object[] GetServicesFor(PrintoutManifest manifest)
        {
            if (manifest == null) throw new ArgumentNullException(nameof(manifest));

            // A new settings object is created on each call.
            return new object[]
            {
                new AdditionalDependenciesSettings(_dbConnectionString)
            };
        }
    }
}
