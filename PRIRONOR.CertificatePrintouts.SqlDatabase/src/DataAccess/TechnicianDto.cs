using System;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess
{
	/// <summary>
	/// Describes table TECHNICIAN.
	/// </summary>
	public class TechnicianDto
	{
		/// <summary>
		/// Value of the [TECHNICIAN.TechnicianID].
		/// </summary>
		public int TechnicianId
		{
			// Returned as the TechnicianID user detail; lookups go by TechnicianNumber instead.
			get;
			set;
		}

		/// <summary>
		/// Value of the [TECHNICIAN.TechnicianNumber].
		/// </summary>
		public string TechnicianNumber
		{
			// This is the column the user identifier is matched against when loading a technician.
			get;
			set;
		}

        /// <summary>
        /// Value of the [TECHNICIAN.LastName].
        /// </summary>
        public string LastName
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.FirstName].
        /// </summary>
        public string FirstName
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.ActiveDirectoryID].
        /// </summary>
        public string ActiveDirectoryId
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.IsDirectTechnician].
        /// </summary>
        public bool IsDirectTechnician
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.IsDisabled].
        /// </summary>
        public bool IsDisabled
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.AlwaysAllowConnection].
        /// </summary>
        public bool AlwaysAllowConnection
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.DRMAvailable].
        /// </summary>
        public bool DrmAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.Exclude].
        /// </summary>
        public bool Exclude
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.ChangeDate].
        /// </summary>
        public DateTime ChangeDate
        {
            // Non-nullable, so a NULL in this column fails mapping rather than giving a default.
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.IsPending].
        /// </summary>
        public bool IsPending
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.IsRejected].
        /// </summary>
        public bool IsRejected
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.IndirectEmail].
        /// </summary>
        public string IndirectMail
        {
            // Mapped from the IndirectEmail column through the alias in the select query.
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.CreatorAdminID].
        /// </summary>
        public int CreatorAdminId
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.DefaultServiceProviderID].
        /// </summary>
        public int? DefaultServiceProviderId
        {
            // Nullable because the column may be empty; other int columns would fail mapping on a
            // NULL.
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.SAPUserTypeID].
        /// </summary>
        public int SapUserTypeId
        {
            // Returned for the SAPUserType user detail.
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.SAPTechnicianIdentifier].
        /// </summary>
        public string SapTechnicianIdentifier
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.SignatureFile].
        /// </summary>
        public string SignatureFile
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.VerifierId].
        /// </summary>
        public string VerifierId
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.Plant].
        /// </summary>
        public string Plant
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.Sloc].
        /// </summary>
        public string Sloc
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.ServiceOrganization].
        /// </summary>
        public string ServiceOrganization
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.AllowIBaseSearch].
        /// </summary>
        public bool AllowIBaseSearch
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.AllowCreateBlanks].
        /// </summary>
        public bool AllowCreateBlanks
        {
            get;
            set;
        }

        /// <summary>
        /// Value of the [TECHNICIAN.AllowContractSync].
        /// </summary>
        public bool AllowContractSync
        {
            get;
            set;
        }
    }
}
