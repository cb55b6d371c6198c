namespace Galroto.Arguments
{
    public static class ArgumentsHelper
    {
        /// <summary>
        /// Copies every value that target has set onto src, so target wins. The names are the
        /// reverse of what they suggest: src is the object that gets changed.
        /// </summary>
        public static void Merge(AppArguments src, AppArguments target)
        {
            // A null target, such as JSON text "null", leaves src untouched.
            if (target == null)
            {
                return;
            }

            // An empty string is not null, so it still overwrites src.
            if (target.InputPath != null)
            {
                src.InputPath = target.InputPath;
            }

            if (target.CertificateType != null)
            {
                src.CertificateType = target.CertificateType;
            }

            if (target.Language != null)
            {
                src.Language = target.Language;
            }

            if (target.PackageId != null)
            {
                src.PackageId = target.PackageId;
            }

            if (target.TechnicianSettingsPath != null)
            {
                src.TechnicianSettingsPath = target.TechnicianSettingsPath;
            }

            if (target.TechnicianId != null)
            {
                src.TechnicianId = target.TechnicianId;
            }

            if (target.Dsm2ConnectionString != null)
            {
                src.Dsm2ConnectionString = target.Dsm2ConnectionString;
            }

            if (target.OutputPath != null)
            {
                src.OutputPath = target.OutputPath;
            }

            if (target.DefinitionsFolder != null)
            {
                src.DefinitionsFolder = target.DefinitionsFolder;
            }

            if (target.TechSettingsSource != null)
            {
                src.TechSettingsSource = target.TechSettingsSource;
            }

            if (target.CertificateAdditionalDataFolderPath != null)
            {
                src.CertificateAdditionalDataFolderPath = target.CertificateAdditionalDataFolderPath;
            }

            if (target.AdditionalData != null)
            {
                src.AdditionalData = target.AdditionalData;
            }

            if (target.LogLevel != null)
            {
                src.LogLevel = target.LogLevel;
            }

            // Flags are only ever switched on. Once a source sets one true, a later source can't
            // turn it off.
            if (target.NoLogo)
            {
                src.NoLogo = target.NoLogo;
            }

            if (target.DryRun)
            {
                src.DryRun = target.DryRun;
            }

            if (target.Preview)
            {
                src.Preview = target.Preview;
            }
        }
    }
}
