namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Defines a data access component, which is responsible for accessing tp printout settings of a certain technician.
	/// </summary>
	public interface ITechnicianSettingsProvider
	{
		/// <summary>
		/// Returns an instance of <see cref="SettingsDto"/> by user identifier, service tool, view and setting name.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <param name="serviceTool">Service tool's name.</param>
		/// <param name="viewName">One is fetched from the settings table.</param>
		/// <param name="settingName">One is fetched from the settings table.</param>
		/// <returns>Instance of <see cref="SettingsDto"/>.</returns>
		SettingsDto GetByUserIdAndServiceTool(string userId, ServiceTool serviceTool, string viewName, string settingName);
	}
}
