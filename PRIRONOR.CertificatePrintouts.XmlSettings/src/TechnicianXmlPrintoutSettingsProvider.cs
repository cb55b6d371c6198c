/*
 * Answers printout setting lookups for a user from that user's technician settings XML document.
 * GetSettingValue loads the document through the injected ISettingsXmlReader, using the identity's
 * UserId as the technician id. It then picks a lookup by collection name and hands the text it
 * finds to StringDataConverter for conversion to the requested type. A missing collection or
 * setting raises ArgumentException rather than returning a default.
 */
using System;
using System.Diagnostics;
using System.Linq;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading;
using Serilog;
using XmlReader = System.Xml.XmlReader;
using XmlReaderSettings = System.Xml.XmlReaderSettings;
using System.Xml.Linq;
using System.Xml.XPath;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    public class TechnicianXmlPrintoutSettingsProvider : IContractPrintoutSettingsProvider
    {

        private readonly ISettingsXmlReader _settingsXmlReader;

        public TechnicianXmlPrintoutSettingsProvider(ISettingsXmlReader settingsXmlReader)
        {
            _settingsXmlReader = settingsXmlReader ?? throw new ArgumentNullException(nameof(settingsXmlReader));
        }

        public T GetSettingValue<T>(string settingCollection, string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            Log.Debug("Getting value of {settingName} from collection {settingCollection} for user {@userIdentity}", settingName, settingCollection, userIdentity);

            if (userIdentity == null)
                throw new ArgumentNullException(nameof(userIdentity));
            if (string.IsNullOrEmpty(settingName))
                throw new ArgumentNullException(nameof(settingName));

            // The document is loaded before the collection is examined, so a read failure surfaces
            // even for the Application collection, which never consults it.
            var settings = _settingsXmlReader.ReadTechnicianSettings(userIdentity.UserId);

            string strValue = null;
            switch (settingCollection)
            {
                case "Application":
                    strValue = GetAppValue(settings, settingName);
                    break;
                case "UserDetails":
                    strValue = GetUserDetail(settings, settingName);
                    break;
                // Any other collection name is treated as the Name attribute of a view under the
                // application settings.
                default:
                    strValue = GetAppSettingValue(settings, settingCollection, settingName);
                    break;
            }

            return StringDataConverter.ConvertValue<T>(strValue);
        }

        /// <summary>
        /// Expects the root element to be DRM. The setting is a direct child of DRM/UserDetails,
        /// and its Value joins all descendant text.
        /// </summary>
        private static string GetUserDetail(XContainer settings, string settingName)
        {
            var element = settings.Element("DRM")?.Element("UserDetails")?.Element(settingName);
            if (element == null)
                throw new ArgumentException($"Setting {settingName} not found in view UserDetails.");

            return element.Value;
        }

        private static string GetAppValue(XContainer settings, string settingName)
        {
            // This is the only known name, and its value comes from AppNameFormatter, not from the
            // XML.
            if (settingName == "ExecutingApplicationName")
                return AppNameFormatter.AppName;

            // ReSharper disable once NotResolvedInText
            throw new ArgumentException($"Unknown setting {settingName}");
        }

        private static string GetAppSettingValue(XNode document, string settingCollection, string settingName)
        {
            // Example: collection "Contract" and name "Logo" match the Logo element inside the
            // first child of any /DRM/ApplicationSettings/Application whose local name starts with
            // View, ignoring case, and whose Name attribute is Contract; later matches are
            // ignored.
            var setting = document.XPathSelectElements("/DRM/ApplicationSettings/Application")
                .SelectMany(x => x.Elements().Where(n => n.Name.LocalName.StartsWith("View", StringComparison.CurrentCultureIgnoreCase)))
                .FirstOrDefault(x => x.Attribute("Name")?.Value == settingCollection);
            if (setting == null)
                throw new ArgumentException($"Setting collection {settingCollection} not found.");

            var element = setting.Element(settingName);
            if (element == null)
                throw new ArgumentException($"Setting {settingName} not found.");

            return element.Value;
        }
    }
}
