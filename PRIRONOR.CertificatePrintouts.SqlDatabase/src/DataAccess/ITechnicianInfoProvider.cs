namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Defines a data access component, which is responsible for accessing to a technician's information in database.
	/// </summary>
	public interface ITechnicianInfoProvider
	{
		/// <summary>
		/// Returns an instance of <see cref="TechnicianDto"/> by user identifier.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		/// <returns>Instance of <see cref="TechnicianDto"/>.</returns>
		TechnicianDto GetById(string userId);
	}
}
