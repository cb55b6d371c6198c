/*
 * Reads calibration and measurement capability records from SQL Server with Dapper, mapping each
 * row onto CalibrationAndMeasurementCapabilityContract by column name. Its single public method
 * picks one of two fixed parameterised queries: one keyed by a service provider number, the other
 * by a customer location number. The settings object is stored at construction, and its connection
 * string is read on every call. Each call opens its own connection and disposes it before
 * returning. Results come back fully materialised as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using MT.Certificates.Contracts.Common;
using System.Data.SqlClient;

namespace Galroto.AdditionalDependencies.Db.Cmc
{
    public class DatabaseCmcDataProvider : ICmcDataProvider
    {
        /// <summary>
        /// Only the connection string is read from this, and it is read on each call rather than
        /// once. It must be non-null, which the constructor enforces.
        /// </summary>
        private readonly IAdditionalDependenciesSettings _settings;

        /// <summary>
        /// Returns the CMCs of exactly one provider. The provider-number filter sits in the join
        /// condition, which for an inner join acts like a WHERE clause. Unlike the
        /// customer-location query it does not select Deleted. The NOLOCK hints read both tables
        /// without taking shared locks.
        /// </summary>
        private const string ServiceProviderQuery = @"SELECT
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
							cmc.ServiceProviderId = sp.ServiceProviderID AND 
                            sp.ServiceProviderNumber = @ServiceProvider";

        /// <summary>
        /// First branch reaches providers through territories assigned to the customer, second
        /// through the customer's business group. UNION drops duplicates across branches, so a
        /// provider found both ways yields its CMCs once. Deleted is selected, not filtered, so
        /// deleted records are returned too.
        /// </summary>
        private const string CustomerLocationQuery = @"SELECT DISTINCT 
								cmc.Deleted,
								cmc.InterpolationUnitOfMeasure1,
								cmc.InterpolationUnitOfMeasure2,
								cmc.InterpolationValue1,
								cmc.InterpolationValue2,
								cmc.LinearInterceptUnitOfMeasure,
								cmc.LinearInterceptValue,
								cmc.LinearSlopeValue,
								cmc.CmcId as ServerCmcId,
								sp.ServiceProviderNumber,
								cmc.StepUnitOfMeasure,
								cmc.StepValue,
								cmc.Substitution,
								cmc.TestLoadLessThanOrEqualValue,
								cmc.TestLoadMoreThanValue,
								cmc.UnitOfMeasureLessThanOrEqual,
								cmc.UnitOfMeasureMoreThan,
                                cmc.WeightSetType,
                                cmc.WeightSetClass
					FROM CalibrationAndMeasurementCapability cmc
								INNER JOIN ServiceProvider sp on cmc.ServiceProviderId = sp.ServiceProviderID
								INNER JOIN Territory t on sp.ServiceProviderID = t.ServiceProviderID
								INNER JOIN CustomerTerritory ct on t.TerritoryID = ct.TerritoryID
								INNER JOIN Customer c on ct.CustomerID = c.CustomerID
							WHERE c.CustomerLocationNumber = @LocationNumber
                            UNION 
                            SELECT DISTINCT 
								cmc.Deleted,
								cmc.InterpolationUnitOfMeasure1,
								cmc.InterpolationUnitOfMeasure2,
								cmc.InterpolationValue1,
								cmc.InterpolationValue2,
								cmc.LinearInterceptUnitOfMeasure,
								cmc.LinearInterceptValue,
								cmc.LinearSlopeValue,
								cmc.CmcId as ServerCmcId,
								sp.ServiceProviderNumber,
								cmc.StepUnitOfMeasure,
								cmc.StepValue,
								cmc.Substitution,
								cmc.TestLoadLessThanOrEqualValue,
								cmc.TestLoadMoreThanValue,
								cmc.UnitOfMeasureLessThanOrEqual,
								cmc.UnitOfMeasureMoreThan,
                                cmc.WeightSetType,
                                cmc.WeightSetClass
							FROM CalibrationAndMeasurementCapability cmc
								INNER JOIN ServiceProvider sp on cmc.ServiceProviderId = sp.ServiceProviderID
								INNER JOIN ServiceProviderBusinessGroup spbg on spbg.ServiceProviderID = sp.ServiceProviderID
								INNER JOIN Customer c on c.GroupID= spbg.GroupID
							WHERE c.CustomerLocationNumber = @LocationNumber";
        /// <summary>
        /// A null settings object fails here rather than on the first query.
        /// </summary>
        public DatabaseCmcDataProvider(IAdditionalDependenciesSettings settings)
        {
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        /// <summary>
        /// A non-empty defaultServiceProvider wins, and customerLocationNumber is then ignored. For
        /// example, ("L1", "SP9") returns only SP9's CMCs, while ("L1", null) or ("L1", "") runs
        /// the location query for L1. A null location number compares as SQL NULL and matches no
        /// rows, giving an empty list.
        /// </summary>
        public IList<CalibrationAndMeasurementCapabilityContract> GetCalibrationAndMeasurementCapabilities(
            string customerLocationNumber, string defaultServiceProvider)
        {
            // Dapper opens the closed connection for the query and the using block disposes it, so
            // no connection outlives the call. ToList runs inside the block, so all rows are read
            // before disposal.
            using (var connection = new SqlConnection(_settings.DbConnectionString))
            {
                return string.IsNullOrEmpty(defaultServiceProvider) 
                    ? connection.Query<CalibrationAndMeasurementCapabilityContract>(CustomerLocationQuery, new { LocationNumber = customerLocationNumber }).ToList() 
                    : connection.Query<CalibrationAndMeasurementCapabilityContract>(ServiceProviderQuery, new { ServiceProvider = defaultServiceProvider }).ToList();
            }
        }
    }
}
