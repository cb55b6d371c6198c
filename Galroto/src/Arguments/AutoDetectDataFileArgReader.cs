/*
 * Fills missing arguments from the input data file itself. After the wrapped readers run, and only
 * when an input path is present, it fills CertificateType, TechnicianId and Language from the
 * certificate metadata header, and only for those still empty. The metadata is read on first need
 * and kept in a field, so one instance reads it at most once.
 */
using System;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.Certificates.Metadata.Extensions;

namespace Galroto.Arguments
{
    public class AutoDetectDataFileArgReader : AppArgsReader
    {
        private readonly ICertificateMetadataReader _certificateMetadataReader;
        /// <summary>
        /// Set on the first successful read and returned on every later GetMetadata call.
        /// </summary>
        private CertificateMetadata _certificateMetadata;

        public AutoDetectDataFileArgReader(IAppArgsReader decoratedReader, ICertificateMetadataReader certificateMetadataReader) : base(decoratedReader)
        {
            _certificateMetadataReader = certificateMetadataReader;
        }

        private CertificateMetadata GetMetadata(string inputPath)
        {
            if (inputPath == null)
            {
                throw new ArgumentNullException(nameof(inputPath));
            }

            // Caches the result, so the three lookups below share one read of the file.
            return _certificateMetadata ?? (_certificateMetadata = _certificateMetadataReader.ReadCertificateMetadata(inputPath, true));
        }

        protected override void InternalReadArguments(string[] cliArguments, AppArguments arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException(nameof(arguments));
            }

            // Without an input path there is no file to read, so the arguments are left as they
            // are.
            if (string.IsNullOrEmpty(arguments.InputPath))
            {
                return;
            }

            try
            {
                // Each value is only filled when still empty, so a value from the command line or
                // JSON wins over the file.
                if (string.IsNullOrEmpty(arguments.CertificateType))
                {
                    arguments.CertificateType = GetMetadata(arguments.InputPath).Header.ServiceDocumentType;
                }

                if (string.IsNullOrEmpty(arguments.TechnicianId))
                {
                    arguments.TechnicianId = GetMetadata(arguments.InputPath).Header.Technician.Id;
                }

                if (arguments.Language == null)
                {
                    arguments.Language = GetMetadata(arguments.InputPath).Header.DocumentLanguage;
                }

            }
            catch (Exception ex)
            {
                // Any failure, including a null header or technician, is reported to the console
                // and swallowed; values assigned before the failure stay set.
                Console.WriteLine("Error loading metadata. File ignored.");
                Console.WriteLine(ex);
            }
        }
    }
}
