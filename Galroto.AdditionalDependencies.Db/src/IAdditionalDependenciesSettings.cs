/*
 * Exposes the database connection string that data providers open SQL connections with.
 */
namespace Galroto.AdditionalDependencies.Db
{
    public interface IAdditionalDependenciesSettings
    {
        string DbConnectionString { get; }
    }
}
