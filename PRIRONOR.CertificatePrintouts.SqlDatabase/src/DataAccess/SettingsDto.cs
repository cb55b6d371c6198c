namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Describes table `SETTINGS`.
	/// </summary>
	public class SettingsDto
	{
		/// <summary>
		/// Value of the [SETTINGID].
		/// </summary>
		public int SettingId
		{
			get; 
			set;
		}

		/// <summary>
		/// Value of the [SERVICETOOLID].
		/// </summary>
		public int ServiceToolId
		{
			get; 
			set;
		}

		/// <summary>
		/// Value of the [USERNAME].
		/// </summary>
		public string UserName
		{
			get; 
			set;
		}

		/// <summary>
		/// Value of the [ISSERVICEPROVIDER].
		/// </summary>
		public bool IsServiceProvider
		{
			get; 
			set;
		}

		/// <summary>
		/// Value of the [CONTROLNAME].
		/// </summary>
		public string ControlName
		{
			get; 
			set;
		}

		/// <summary>
		/// Value of the [VALUE].
		/// </summary>
		public string Value
		{
			// Stored as text; callers convert it to the requested type when read.
			get; 
			set;
		}

		/// <summary>
		/// Value of the [VIEW].
		/// </summary>
		public string View
		{
			// Holds the collection name the settings lookup matches against.
			get; 
			set;
		}
	}
}
