using System;
using System.Reflection;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    /// <summary>
    ///     Holds the method for formatting application name.
    /// </summary>
    public static class AppNameFormatter
    {
        private static string _appName;
        private static readonly object SyncLock = new object();

        /// <summary>
        /// Returns application name formated
        /// </summary>
        public static string AppName
        {
            get
            {
                // Fast path without the lock; a value set through the setter is returned as is and
                // never replaced by the generated name.
                if (!string.IsNullOrEmpty(_appName)) return _appName;

                lock (SyncLock)
                {
                    // Checked again inside the lock so two threads racing past the fast path
                    // compute the name only once.
                    if (string.IsNullOrEmpty(_appName))
                        _appName = GetAppName();
                    return _appName;
                }
            }
            set
            {
                lock (SyncLock)
                {
                    _appName = value;
                }
            }
        }

        private static string GetAppName()
        {
            // The entry assembly is the executing application, so the name and version are the
            // client program's, not this library's.
            var assembly = Assembly.GetEntryAssembly().GetName();
            var version = assembly.Version;

            return $"{assembly.Name} {version.Major}.{version.Minor}.{version.Build}, (c) {DateTime.Today.Year} Synerex-Alnolor";
        }
    }
}
