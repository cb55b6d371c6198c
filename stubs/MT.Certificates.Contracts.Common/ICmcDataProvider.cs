// Stand-in for the MT.Certificates.Contracts.Common library, which no registry serves: the CMC
// contracts that the printout engine asks for, with the members the project's files use.
using System.Collections.Generic;

namespace MT.Certificates.Contracts.Common
{
    /// <summary>
    /// Gives the calibration and measurement capabilities (CMC) that a printout lists.
    /// </summary>
    public interface ICmcDataProvider
    {
        IList<CalibrationAndMeasurementCapabilityContract> GetCalibrationAndMeasurementCapabilities(
            string customerLocationNumber, string defaultServiceProvider);
    }

    /// <summary>
    /// One CMC record; a property for each column that the CMC queries select.
    /// </summary>
    public class CalibrationAndMeasurementCapabilityContract
    {
        public int ServerCmcId { get; set; }
        public string ServiceProviderNumber { get; set; }
        public decimal? TestLoadMoreThanValue { get; set; }
        public string UnitOfMeasureMoreThan { get; set; }
        public decimal? TestLoadLessThanOrEqualValue { get; set; }
        public string UnitOfMeasureLessThanOrEqual { get; set; }
        public bool Substitution { get; set; }
        public decimal? StepValue { get; set; }
        public string StepUnitOfMeasure { get; set; }
        public decimal? LinearInterceptValue { get; set; }
        public string LinearInterceptUnitOfMeasure { get; set; }
        public decimal? LinearSlopeValue { get; set; }
        public decimal? InterpolationValue1 { get; set; }
        public string InterpolationUnitOfMeasure1 { get; set; }
        public decimal? InterpolationValue2 { get; set; }
        public string InterpolationUnitOfMeasure2 { get; set; }
        public string WeightSetType { get; set; }
        public string WeightSetClass { get; set; }
        public bool Deleted { get; set; }
    }
}
