using System.ComponentModel;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Defines a service tools, which are allowed for registration in settings database.
	/// </summary>
	public enum ServiceTool
	{
		/// <summary>
		/// MiraCal.
		/// </summary>
		[Description("MiraCal")]
		MiraCal = 1,

		/// <summary>
		/// Lars II.
		/// </summary>
		[Description("Lars II")]
		Lars2 = 2,

		/// <summary>
		/// InSite.
		/// </summary>
		[Description("InSite")]
		Insite = 3,

		/// <summary>
		/// MiraCal Plus.
		/// </summary>
		[Description("MiraCal Plus")]
		MiraCalPlus = 4,

		/// <summary>
		/// DSM.
		/// </summary>
		[Description("DSM")]
		DSM = 5,

		/// <summary>
		/// WinDataBack.
		/// </summary>
		[Description("WinDataBack")]
		WinDataBack = 6,

		/// <summary>
		/// Retail Suite.
		/// </summary>
		[Description("Retail Suite")]
		RetailSuite = 7,

		/// <summary>
		/// DRecs.
		/// </summary>
		[Description("D Recs")]
		DRecs = 8,

		/// <summary>
		/// DocGenerator.
		/// </summary>
		[Description("DocGenerator")]
		DocGenerator = 9,

		/// <summary>
		/// DashboardApps.
		/// </summary>
		[Description("DashboardApps")]
		DashboardApps = 10,

		/// <summary>
		/// GPSS.
		/// </summary>
		[Description("GPSS")]
		GPSS = 11,

		/// <summary>
		/// Lars3.
		/// </summary>
		[Description("Lars III")]
		Lars3 = 12,
	}
}
