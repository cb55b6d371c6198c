using System;
using System.Data.SqlClient;
using System.Linq;
using Dapper;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Defines a data access component, which is responsible for accessing tp printout settings of a certain technician.
	/// </summary>
	public class SqlTechnicianSettingsProvider : ITechnicianSettingsProvider
	{
		private const string GetSettingQuery = 
			@"SELECT S.[SettingID]
				,S.[ServiceToolID]
				,S.[UserName]
				,S.[IsServiceProvider]
				,S.[ControlName]
				,S.[Value]
				,S.[View] 
					FROM DBO.SETTINGS S
						INNER JOIN DBO.SERVICETOOL ST ON S.[SERVICETOOLID] = ST.[SERVICETOOLID]
					WHERE S.[USERNAME] = @userId AND ST.[SERVICETOOLNAME] = @serviceTool AND [VIEW] = @viewName AND [CONTROLNAME] = @settingName";

		private readonly string _connectionString;

		/// <summary>
		/// Creates an instance of type <see cref="SqlTechnicianSettingsProvider"/>.
		/// </summary>
		/// <param name="connectionString">Connection string to database server.</param>
		public SqlTechnicianSettingsProvider(string connectionString)
		{
			if (string.IsNullOrEmpty(connectionString))
			{
				throw new ArgumentNullException(nameof(connectionString));
			}

			_connectionString = connectionString;
		}

		/// <inheritdoc />
		public SettingsDto GetByUserIdAndServiceTool(string userId, ServiceTool serviceTool, string viewName, string settingName)
		{
			using (var sqlConnection = new SqlConnection(_connectionString))
			{
				// The enum is sent as its Description text, so the value must equal
				// SERVICETOOLNAME in the database, e.g. "MiraCal Plus".
				return sqlConnection.Query<SettingsDto>(GetSettingQuery, new { userId, serviceTool = serviceTool.GetEnumDescription(), viewName, settingName }).FirstOrDefault();
			}
		}
	}
}
