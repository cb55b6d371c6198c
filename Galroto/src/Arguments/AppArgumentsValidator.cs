/*
 * Checks a filled-in AppArguments object and throws ArgumentsReadException with a short message at
 * the first missing or malformed value, so a caller only ever sees one problem per run. The
 * TechSettingsSource value picks which extra fields are required: Mixed needs both the connection
 * string and the settings path, Db needs only the connection string, and File needs only the
 * settings path. Nothing is changed or returned when every check passes.
 */
using System;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace Galroto.Arguments
{
    /// <summary>
    /// Holds no state, so one instance can validate any number of argument objects.
    /// </summary>
    public class AppArgumentsValidator : IAppArgumentsValidator
    {
        /// <summary>
        /// The checks run in a fixed order and the first failure throws. A dry run waives input,
        /// type, language, output and technician id, but techSettingsSource, the connection string
        /// or settings path it needs, definitions and log level stay required.
        /// </summary>
        public void Validate(AppArguments arguments)
        {
            // This must come first, because every later check reads a property of arguments.
            if (arguments == null)
            {
                throw new ArgumentsReadException("Arguments empty");
            }

            // An empty string counts as missing, the same as null.
            if (!arguments.DryRun && string.IsNullOrEmpty(arguments.InputPath))
            {
                throw new ArgumentsReadException("input required");
            }

            if (!arguments.DryRun && string.IsNullOrEmpty(arguments.CertificateType))
            {
                throw new ArgumentsReadException("type required");
            }

            // Language is tested only against null, not for emptiness, unlike the string fields
            // around it.
            if (!arguments.DryRun && arguments.Language == null)
            {
                throw new ArgumentsReadException("language required");
            }

            // The id is checked only when one is given, and the parsed value is thrown away.
            if (!string.IsNullOrEmpty(arguments.PackageId) && !PrintoutPackageId.TryParse(arguments.PackageId, out _))
            {
                throw new ArgumentsReadException("packageId is incorrect");
            }

            // The switch below reads .Value, which would throw InvalidOperationException on a null
            // nullable, so this check has to come before it.
            if (!arguments.TechSettingsSource.HasValue)
            {
                throw new ArgumentsReadException("techSettingsSource required");
            }

            // Each combined flag value outside the three named members lands in default and throws
            // ArgumentOutOfRangeException instead of ArgumentsReadException.
            switch (arguments.TechSettingsSource.Value)
            {
                case TechSettingsSource.Mixed:
                {
                    // Outside a dry run, Mixed needs a technician id as well as both settings
                    // locations.
                    if (!arguments.DryRun && string.IsNullOrEmpty(arguments.TechnicianId))
                    {
                        throw new ArgumentsReadException(
                            "When techSettingsSource is set to Mixed technicianId argument required");
                    }

                    if (string.IsNullOrEmpty(arguments.Dsm2ConnectionString))
                    {
                        throw new ArgumentsReadException(
                            "When techSettingsSource is set to Mixed dsm2ConnectionString argument required");
                    }

                    if (string.IsNullOrEmpty(arguments.TechnicianSettingsPath))
                    {
                        throw new ArgumentsReadException(
                            "When techSettingsSource is set to Mixed technicianSettingsPath argument required");
                    }
                }
                    break;
                // Db ignores TechnicianSettingsPath, so a path given with this source is neither
                // required nor checked.
                case TechSettingsSource.Db:
                {
                    if (!arguments.DryRun && string.IsNullOrEmpty(arguments.TechnicianId))
                    {
                        throw new ArgumentsReadException(
                            "When techSettingsSource is set to Db technicianId argument required");
                    }

                    if (string.IsNullOrEmpty(arguments.Dsm2ConnectionString))
                    {
                        throw new ArgumentsReadException(
                            "When techSettingsSource is set to Db dsm2ConnectionString argument required");
                    }
                }
                    break;
                // File needs neither a technician id nor a connection string, even outside a dry
                // run.
                case TechSettingsSource.File:
                {
                    if (string.IsNullOrEmpty(arguments.TechnicianSettingsPath))
                    {
                        throw new ArgumentsReadException(
                            "When techSettingsSource is set to File technicianSettingsPath argument required");
                    }
                }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // This runs after the switch, so a bad settings source is reported before a missing
            // output path.
            if (!arguments.DryRun && string.IsNullOrEmpty(arguments.OutputPath))
            {
                throw new ArgumentsReadException("output required");
            }

            if (string.IsNullOrEmpty(arguments.DefinitionsFolder))
            {
                throw new ArgumentsReadException("definitionsFolder required");
            }

            // LogLevel is nullable and is checked last, so it is only reported once every other
            // value is valid.
            if (!arguments.LogLevel.HasValue)
            {
                throw new ArgumentsReadException("log required");
            }
        }
    }
}
