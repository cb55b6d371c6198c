/*
 * Turns the CMC records in the current technician's settings XML into
 * CalibrationAndMeasurementCapabilityContract objects. GetCalibrationAndMeasurementCapabilities
 * reads the document for the identity given at construction, keeps the records that match a
 * service provider or a customer location, and maps each one through ToContract. ToContract fills
 * contract properties by reflection from child elements with the same names. The provider keeps no
 * copy of the document between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using MT.Certificates.Contracts.Common;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading;

namespace Galroto.AdditionalDependencies.Xml.Cmc
{
    /// <summary>
    /// Reads the CMC records from the technician settings document:
    ///   /DRM/CalibrationAndMeasurementCapabilities/CalibrationAndMeasurementCapability, each with
    ///   one child element per CalibrationAndMeasurementCapabilityContract property
    ///   (&lt;ServerCmcId&gt;1&lt;/ServerCmcId&gt;, &lt;ServiceProviderNumber&gt;SP-100&lt;/ServiceProviderNumber&gt;, ...,
    ///   numbers in invariant culture) and a &lt;CustomerLocationNumber&gt; for each customer location it serves.
    /// </summary>
    public class XmlCmcDataProvider : ICmcDataProvider
    {
        private readonly ISettingsXmlReader _settingsXmlReader;
        private readonly IContractPrintoutUserIdentity _userIdentity;

        public XmlCmcDataProvider(ISettingsXmlReader settingsXmlReader, IContractPrintoutUserIdentity userIdentity)
        {
            _settingsXmlReader = settingsXmlReader ?? throw new ArgumentNullException(nameof(settingsXmlReader));
            _userIdentity = userIdentity ?? throw new ArgumentNullException(nameof(userIdentity));
        }

        /// <summary>
        /// A non-empty defaultServiceProvider selects that provider's records, else those of the
        /// customer location.
        /// </summary>
        public IList<CalibrationAndMeasurementCapabilityContract> GetCalibrationAndMeasurementCapabilities(
            string customerLocationNumber, string defaultServiceProvider)
        {
            // If any step of this path is missing, the sequence is empty, so the method returns an
            // empty list rather than throwing.
            var records = _settingsXmlReader.ReadTechnicianSettings(_userIdentity.UserId)
                .Elements("DRM").Elements("CalibrationAndMeasurementCapabilities").Elements("CalibrationAndMeasurementCapability");
            // With defaultServiceProvider "SP-100", a record is kept only if its
            // ServiceProviderNumber is exactly "SP-100" (case-sensitive), and the location is
            // ignored. A null or empty provider instead keeps records with any
            // CustomerLocationNumber child equal to the location. A record without
            // ServiceProviderNumber casts to null, so it never matches a non-empty provider.
            return records
                .Where(x => string.IsNullOrEmpty(defaultServiceProvider)
                    ? x.Elements("CustomerLocationNumber").Any(l => l.Value == customerLocationNumber)
                    : (string)x.Element("ServiceProviderNumber") == defaultServiceProvider)
                .Select(ToContract)
                .ToList();
        }

        /// <summary>
        /// A property with no element of its name keeps its default: 0, false or null.
        /// </summary>
        private static CalibrationAndMeasurementCapabilityContract ToContract(XElement record)
        {
            var contract = new CalibrationAndMeasurementCapabilityContract();
            foreach (var property in typeof(CalibrationAndMeasurementCapabilityContract).GetProperties())
            {
                // The element name must match the property name exactly, including case. If an
                // element repeats, only the first one is read.
                var element = record.Element(property.Name);
                if (element != null)
                {
                    // Convert.ChangeType cannot target Nullable<T>, so a decimal? property is
                    // converted as decimal. An empty element therefore throws rather than giving
                    // null.
                    var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    // The invariant culture makes "2.5" read as two and a half on any machine. A
                    // bad value, such as "abc" for ServerCmcId or "1" for a bool (only true/false
                    // parse), throws FormatException and fails the whole call.
                    property.SetValue(contract, Convert.ChangeType(element.Value, type, CultureInfo.InvariantCulture));
                }
            }

            return contract;
        }
    }
}
