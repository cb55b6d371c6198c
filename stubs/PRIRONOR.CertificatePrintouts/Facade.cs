// Stand-in for the certificate printout engine (PRIRONOR.CertificatePrintouts), the maker's
// renderer, which can't be had: the identities and the settings source the engine prints for.
namespace PRIRONOR.CertificatePrintouts.Common.Facade
{
    public interface IContractPrintoutUserIdentity
    {
        string UserId { get; }

        /// <summary>
        /// A preview printout is marked as such on every page.
        /// </summary>
        bool IsPreview { get; }
    }

    public class BaseContractUserIdentity : IContractPrintoutUserIdentity
    {
        public BaseContractUserIdentity(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; }

        public virtual bool IsPreview => false;

        public override string ToString() => UserId;
    }

    public interface IContractPrintoutSettingsProvider
    {
        T GetSettingValue<T>(string settingCollection, string settingName, IContractPrintoutUserIdentity userIdentity);
    }
}
