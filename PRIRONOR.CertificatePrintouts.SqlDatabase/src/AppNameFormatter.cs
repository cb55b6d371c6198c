using System;
using System.Reflection;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase
{
	/// <summary>
	/// Defines a helper which is responsible for a formatting application name based on the entry assembly.
	/// </summary>
	public static class AppNameFormatter
	{
		private static string _appName;

		/// <summary>
		/// Gets or sets name of a client application.
		/// </summary>
		public static string AppName
		{
			get
			{
				// Fast path without the lock once a name is set; an empty or null value counts as
				// unset and gets recomputed.
				if (!string.IsNullOrEmpty(_appName))
				{
					return _appName;
				}

				lock (SyncLock)
				{
					if (string.IsNullOrEmpty(_appName))
					{
						_appName = GetAppName();
					}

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
			var entryAssembly = Assembly.GetEntryAssembly().GetName();
			var version = entryAssembly.Version;

			// Example: an assembly named App at version 2.5.1 gives "App 2.5.1, (c)" followed by
			// the current year and the fixed suffix.
			return $"{entryAssembly.Name} {version.Major}.{version.Minor}.{version.Build}, (c) {DateTime.Today.Year} PelnoTro";
		}

		private static readonly object SyncLock = new object();
	}
}
