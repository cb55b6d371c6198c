/*
 * Holds the database connection string, rejecting null or empty input in the constructor so the
 * read-only property is never empty afterwards.
 */
using System;

namespace Galroto.AdditionalDependencies.Db
{
    [Serializable]
    public class AdditionalDependenciesSettings: IAdditionalDependenciesSettings
    {
        public AdditionalDependenciesSettings(string dbConnectionString)
        {
            if (string.IsNullOrEmpty(dbConnectionString))
            {
                // An empty string also raises ArgumentNullException.
                throw new ArgumentNullException(nameof(dbConnectionString));
            }

            DbConnectionString = dbConnectionString;
        }

        public string DbConnectionString { get; }
    }
}
