using System;
using System.Data.SqlClient;
using System.Linq;
using Dapper;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Defines a data access component, which is responsible for accessing to a technician's information in database.
	/// </summary>
	public class SqlTechnicianInfoProvider : ITechnicianInfoProvider
	{
		/// <summary>
		/// SQL Query for getting user by identifier.
		/// </summary>
		private const string GetUserQuery = 
			@"SELECT [TechnicianID]
				,[TechnicianNumber]
				,[LastName]
				,[FirstName]
				,[ActiveDirectoryID]
				,[IsDirectTechnician]
				,[IsDisabled]
				,[AlwaysAllowConnection]
				,[DRMAvailable]
				,[Exclude]
				,[ChangeDate]
				,[IsPending]
				,[IsRejected]
				,[IndirectEmail] AS [IndirectMail]
				,[CreatorAdminID]
				,[DefaultServiceProviderID]
				,[SAPUserTypeID]
				,[SAPTechnicianIdentifier]
				,[SignatureFile]
				,[VerifierId]
				,[Plant]
				,[Sloc]
				,[ServiceOrganization]
				,[AllowIBaseSearch]
				,[AllowCreateBlanks]
				,[AllowContractSync] FROM DBO.TECHNICIAN WHERE [TECHNICIANNUMBER] = @userId";

		private readonly string _connectionString;

		/// <summary>
		/// Creates an instance of type <see cref="SqlTechnicianInfoProvider"/>.
		/// </summary>
		/// <param name="connectionString">Connection string to database server.</param>
		public SqlTechnicianInfoProvider(string connectionString)
		{
			if (string.IsNullOrEmpty(connectionString))
			{
				throw new ArgumentNullException(nameof(connectionString));
			}

			_connectionString = connectionString;
		}

		/// <inheritdoc />
		public TechnicianDto GetById(string userId)
		{
			using (var sqlConnection = new SqlConnection(_connectionString))
			{
				// Matches on TechnicianNumber, not TechnicianID; returns null when no row exists
				// and the first row if several match.
				return sqlConnection.Query<TechnicianDto>(GetUserQuery, new { userId }).FirstOrDefault();
			}
		}
	}
}
