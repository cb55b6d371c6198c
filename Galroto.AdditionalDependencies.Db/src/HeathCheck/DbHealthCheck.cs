/*
 * Reports database health by running one lightweight query and turning its outcome into a health
 * result. The query's rows are discarded, since only whether the connection opens and the
 * statement runs matters. An empty table therefore still counts as healthy.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using MT.Certificates.Contracts.Common;
using Galroto.HealthCheck;

namespace Galroto.AdditionalDependencies.Db.HeathCheck
{
    public class DbHealthCheck : IHealthCheck
    {
        /// <summary>
        /// TOP 1 without ORDER BY or a filter returns an arbitrary row and keeps the probe cheap.
        /// NOLOCK avoids waiting on locks held by writers.
        /// </summary>
        private const string ProbeQuery = @"SELECT TOP 1
                                cmc.CmcId as 'ServerCmcId',
                                sp.ServiceProviderNumber,
                                cmc.TestLoadMoreThanValue,
                                cmc.UnitOfMeasureMoreThan,
                                cmc.TestLoadLessThanOrEqualValue,
                                cmc.UnitOfMeasureLessThanOrEqual,
                                cmc.Substitution,
                                cmc.StepValue,
                                cmc.StepUnitOfMeasure,
                                cmc.LinearInterceptValue,
                                cmc.LinearInterceptUnitOfMeasure,
                                cmc.LinearSlopeValue,
                                cmc.InterpolationValue1,
                                cmc.InterpolationValue1,
                                cmc.InterpolationValue1,
                                cmc.InterpolationValue1,
                                cmc.InterpolationUnitOfMeasure1,
                                cmc.InterpolationValue2,
                                cmc.InterpolationUnitOfMeasure2,
                                cmc.WeightSetType,
                                cmc.WeightSetClass
                            FROM CalibrationAndMeasurementCapability cmc (NOLOCK)
                            INNER JOIN ServiceProvider sp (NOLOCK) ON
                                cmc.ServiceProviderId = sp.ServiceProviderID ";

        private readonly string _connectionString;

        /// <summary>
        /// The string is not validated here; a null or malformed value surfaces later as an
        /// Unhealthy result from Check.
        /// </summary>
        public DbHealthCheck(string connectionString)
        {
            _connectionString = connectionString;
        }

        public async Task<HealthCheckResult> Check()
        {
            try
            {
                // Connection creation sits inside the try, so errors from creating the connection,
                // opening it and running the query are all caught below.
                using (var connection = new SqlConnection(_connectionString))
                {
                    await connection.QueryAsync<CalibrationAndMeasurementCapabilityContract>(ProbeQuery);
                    return HealthCheckResult.Healthy();
                }
            }
            catch (Exception ex)
            {
                // Only the top-level exception message is reported; inner exceptions and the stack
                // trace are dropped.
                return HealthCheckResult.Unhealthy($"Unable to connect to database.\r\n{ex.Message}");
            }
        }
    }
}
