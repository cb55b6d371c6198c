/*
 * Resolves a named printout setting for a user by switching on a collection name and reading
 * either the technician record from ITechnicianInfoProvider, a row of the settings table from
 * ITechnicianSettingsProvider, or the application name from AppNameFormatter. GetSettingValue
 * checks its arguments, hands the setting name to one per-collection helper that returns a raw
 * object, and passes that object through ChangeType to get the caller's type. Each settings-table
 * helper queries the MiraCal Plus service tool and passes its collection name as the view name.
 * Beyond the two injected providers the class keeps no state, so calls can come in any order.
 */
using System;
using Castle.Core.Logging;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.Provider
{
	/// <summary>
	/// Defines a provider for accessing to printout settings of technician.
	/// </summary>
	public class TechnicianPrintoutSettingsProvider : IContractPrintoutSettingsProvider
	{
		/// <summary>
		/// When registered through EnableSqlDatabasePrintoutContext with a nonzero cache duration,
		/// the cache decorator is registered first, so Windsor can inject it here in front of the
		/// SQL provider.
		/// </summary>
		private readonly ITechnicianInfoProvider _technicianInfoProvider;
		private readonly ITechnicianSettingsProvider _technicianSettingsProvider;

		public TechnicianPrintoutSettingsProvider(ITechnicianInfoProvider technicianInfoProvider, ITechnicianSettingsProvider technicianSettingsProvider)
		{
			_technicianInfoProvider = technicianInfoProvider;
			_technicianSettingsProvider = technicianSettingsProvider;
		}

		/// <summary>
		/// settingName must not be null or whitespace and userIdentity must not be null, or
		/// ArgumentNullException is thrown; settingCollection is not checked here, so a null or
		/// unknown collection reaches the default case instead.
		/// </summary>
		public T GetSettingValue<T>(string settingCollection, string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			if (string.IsNullOrWhiteSpace(settingName))
			{
				throw new ArgumentNullException(nameof(settingName));
			}

			if (userIdentity == null)
			{
				throw new ArgumentNullException(nameof(userIdentity));
			}

			object rawValue;
			// Collection names are matched exactly and case-sensitively, so "xml settings" does
			// not match "XML Settings" and throws.
			switch (settingCollection)
			{
				case "Application":
					rawValue = GetApplicationCollectionValue(settingName, userIdentity);
					break;
				case "UserDetails":
					rawValue = GetUserDetailsCollectionValue(settingName, userIdentity);
					break;
				case "ACC Settings":
					rawValue = GetAccCollectionValue(settingName, userIdentity);
					break;
				case "Dimensioning Settings":
					rawValue = GetDimensioningCollectionValue(settingName, userIdentity);
					break;
				case "DKD Settings":
					rawValue = GetDkdCollectionValue(settingName, userIdentity);
					break;
				case "Global Settings":
					rawValue = GetGlobalCollectionValue(settingName, userIdentity);
					break;
				case "Titrator Settings":
					rawValue = GetTitratorCollectionValue(settingName, userIdentity);
					break;
				case "USP Settings":
					rawValue = GetUspCollectionValue(settingName, userIdentity);
					break;
				case "Vehicle Scale Settings":
					rawValue = GetVehicleScaleCollectionValue(settingName, userIdentity);
					break;
				case "X-Ray Settings":
					rawValue = GetXRayCollectionValue(settingName, userIdentity);
					break;
				case "XML Settings":
					rawValue = GetXmlCollectionValue(settingName, userIdentity);
					break;
				default:
					// Every unmatched collection, null included, ends here rather than returning a
					// default value.
					throw new NotImplementedException($"No support available for collection '{settingCollection}' and '{settingName}' for user {userIdentity}");
			}

			return ChangeType<T>(rawValue);
		}

		private object GetXmlCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			// The provider turns ServiceTool.MiraCalPlus into its Description text "MiraCal Plus"
			// before matching it against the service tool name, and returns the first matching row
			// or null.
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"XML Settings",
				settingName);

			// A missing row gives null, which ChangeType turns into default(T), so
			// GetSettingValue<int> would return 0 rather than throw.
			return technicianSettings?.Value;
		}

		private object GetXRayCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"X-Ray Settings",
				settingName);

			return technicianSettings?.Value;
		}

		private object GetVehicleScaleCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"Vehicle Scale Settings",
				settingName);

			return technicianSettings?.Value;
		}

		private object GetUspCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"USP Settings",
				settingName);

			return technicianSettings?.Value;
		}

		private object GetTitratorCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"Titrator Settings",
				settingName);

			return technicianSettings?.Value;
		}

		private object GetGlobalCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"Global Settings",
				settingName);

			return technicianSettings?.Value;
		}

		private object GetDkdCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"DKD Settings",
				settingName);

			return technicianSettings?.Value;
		}

		private object GetDimensioningCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"Dimensioning Settings",
				settingName);

			return technicianSettings?.Value;
		}

		private object GetAccCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			var technicianSettings = _technicianSettingsProvider.GetByUserIdAndServiceTool(
				userIdentity.UserId,
				ServiceTool.MiraCalPlus,
				"ACC Settings",
				settingName);

			return technicianSettings?.Value;
		}

		private object GetUserDetailsCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			// Each case makes one GetById call and returns one field; when no technician matches,
			// the ?. yields null. Value fields come back boxed, for example TechnicianId 42 as an
			// int, and DefaultServiceProviderId as null when the column is empty.
			switch (settingName)
			{
				case "SignatureFile":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.SignatureFile;
				case "TechnicianID":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.TechnicianId;
				case "FirstName":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.FirstName;
				case "LastName":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.LastName;
				case "ActiveDirectoryID":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.ActiveDirectoryId;
				case "DefaultServiceProvider":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.DefaultServiceProviderId;
				case "SAPUserType":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.SapUserTypeId;
				case "SAPUserID":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.SapTechnicianIdentifier;
				// The Email setting maps to the IndirectMail property, which the SQL query fills
				// from the IndirectEmail column.
				case "Email":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.IndirectMail;
				case "Plant":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.Plant;
				case "AllowIBaseSearch":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.AllowIBaseSearch;
				case "AllowCreateBlanks":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.AllowCreateBlanks;
				case "IsDirectTechnician":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.IsDirectTechnician;
				case "VerifierId":
					return _technicianInfoProvider.GetById(userIdentity.UserId)?.VerifierId;
				// These three names share the default branch and throw, exactly like any name not
				// listed above.
				case "ServiceProviderLogo":
				case "StorageLocation":
				case "SalesOrg":
				default:
					throw new NotImplementedException($"No support available for collection 'UserDetails' and '{settingName}' for user {userIdentity}");
			}
		}

		private object GetApplicationCollectionValue(string settingName, IContractPrintoutUserIdentity userIdentity)
		{
			switch (settingName)
			{
				case "ExecutingApplicationName":
					// The first read builds the name from the entry assembly and caches it, so
					// later calls return the same text.
					return AppNameFormatter.AppName;
				default:
					throw new NotImplementedException($"No support available for collection 'Application' and '{settingName}' for user {userIdentity}");
			}
		}

		/// <summary>
		/// Change type in object to T type.
		/// </summary>
		/// <typeparam name="T">The type.</typeparam>
		/// <param name="value">The object.</param>
		private static T ChangeType<T>(object value)
		{
			// Null and the empty string both give default(T): for T = int that is 0, for T = int?
			// or string it is null.
			if (value == null || value as string == string.Empty)
			{
				return default(T);
			}

			// Settings stored as text reach this path when the caller asks for bytes; a string
			// that is not valid Base64 makes Convert.FromBase64String throw FormatException.
			if (typeof(T) == typeof(byte[]) && value is string)
			{
				return (T)(object)Convert.FromBase64String(value as string); // was converted to base64string at retrieval
			}

			var t = typeof(T);
			// Nullable targets are converted through their underlying type: for T = int? and value
			// "5", Convert.ChangeType gives a boxed int 5, which the cast then unboxes into int?.
			var underlyingType = Nullable.GetUnderlyingType(t) ?? t;

			// Text that cannot be parsed as the target type, such as "abc" for int, makes
			// Convert.ChangeType throw, and that exception reaches the GetSettingValue caller.
			return (T)Convert.ChangeType(value, underlyingType);
		}
	}
}
