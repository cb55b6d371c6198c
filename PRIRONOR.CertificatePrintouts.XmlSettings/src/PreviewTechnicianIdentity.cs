using PRIRONOR.CertificatePrintouts.Common.Facade;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    /// <summary>
    /// The identity of a technician for whom a preview printout is made.
    /// </summary>
    public class PreviewTechnicianIdentity : BaseContractUserIdentity
    {
        public PreviewTechnicianIdentity(string technicianId) : base(technicianId)
        {
        }

        public override bool IsPreview => true;
    }
}
