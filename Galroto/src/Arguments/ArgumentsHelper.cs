/*
 * Merges one partly filled AppArguments into another, field by field. Reference and nullable
 * fields are copied when the source value is not null; the three bool flags are copied only when
 * true. Calling Merge once per source, in reading order, makes the last source win for any value
 * it sets.
 */
namespace Galroto.Arguments
{
    public static class ArgumentsHelper
    {
        /// <summary>
        /// Copies every value that source has set onto target, so source wins.
        /// </summary>
        public static void Merge(AppArguments target, AppArguments source)
        {
            // A null source, such as JSON text "null", leaves target untouched.
            if (source == null)
            {
                // Only source may be null; target is written to without a null check.
                return;
            }

            // An empty string is not null, so it still overwrites target.
            if (source.InputPath != null)
            {
                target.InputPath = source.InputPath;
            }

            if (source.CertificateType != null)
            {
                target.CertificateType = source.CertificateType;
            }

            // Nullable enums follow the same rule: a source that sets a value, even the enum's
            // first member, replaces the target's value.
            if (source.Language != null)
            {
                target.Language = source.Language;
            }

            if (source.Culture != null)
            {
                target.Culture = source.Culture;
            }

            if (source.PackageId != null)
            {
                target.PackageId = source.PackageId;
            }

            if (source.TechnicianSettingsPath != null)
            {
                target.TechnicianSettingsPath = source.TechnicianSettingsPath;
            }

            if (source.TechnicianId != null)
            {
                target.TechnicianId = source.TechnicianId;
            }

            if (source.Dsm2ConnectionString != null)
            {
                target.Dsm2ConnectionString = source.Dsm2ConnectionString;
            }

            if (source.OutputPath != null)
            {
                target.OutputPath = source.OutputPath;
            }

            if (source.DefinitionsFolder != null)
            {
                target.DefinitionsFolder = source.DefinitionsFolder;
            }

            if (source.TechSettingsSource != null)
            {
                target.TechSettingsSource = source.TechSettingsSource;
            }

            if (source.CertificateAdditionalDataFolderPath != null)
            {
                target.CertificateAdditionalDataFolderPath = source.CertificateAdditionalDataFolderPath;
            }

            if (source.AdditionalData != null)
            {
                target.AdditionalData = source.AdditionalData;
            }

            if (source.LogLevel != null)
            {
                target.LogLevel = source.LogLevel;
            }

            // Only true is copied, so a flag once set cannot be turned off. Example: JSON sets
            // noLogo to true and the command line omits it, giving false; target keeps true.
            if (source.NoLogo)
            {
                target.NoLogo = source.NoLogo;
            }

            if (source.DryRun)
            {
                target.DryRun = source.DryRun;
            }

            if (source.Preview)
            {
                target.Preview = source.Preview;
            }
        }
    }
}
