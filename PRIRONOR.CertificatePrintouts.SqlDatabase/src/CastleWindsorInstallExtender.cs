using System;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.SqlDatabase.DataAccess;
using PRIRONOR.CertificatePrintouts.SqlDatabase.Provider;

namespace PRIRONOR.CertificatePrintouts.SqlDatabase
{
	/// <summary>
	/// Contains extensions for working with castle windsor install and registering SQL database setting provider.
	/// </summary>
	public static class CastleWindsorInstallExtender
	{
		private static readonly ConditionalWeakTable<IWindsorContainer, object> Containers = new ConditionalWeakTable<IWindsorContainer, object>();

		/// <summary>
		/// Includes SQL Database context in the current container.
		/// </summary>
		/// <param name="container">Instance of castle windsor container.</param>
		/// <param name="databaseConnectionString">Database connection string.</param>
		/// <param name="enableCache">Indicates whether to enable cache or not.</param>
		/// <returns>Instance of container.</returns>
		public static IWindsorContainer EnableSqlDatabasePrintoutContext(this IWindsorContainer container, string databaseConnectionString, bool enableCache = true)
		{
			// Enabled cache means a three minute sliding expiration; zero turns the decorator off
			// entirely.
			return container.EnableSqlDatabasePrintoutContext(databaseConnectionString, enableCache ? TimeSpan.FromMinutes(3) : TimeSpan.Zero);
		}

		/// <summary>
		/// Includes SQL Database context in the current container.
		/// </summary>
		/// <param name="container">Instance of castle windsor container.</param>
		/// <param name="databaseConnectionString">Database connection string.</param>
		/// <param name="cacheDuration">Cache duration.</param>
		/// <returns>Instance of container.</returns>
		public static IWindsorContainer EnableSqlDatabasePrintoutContext(this IWindsorContainer container, string databaseConnectionString, TimeSpan cacheDuration)
		{
			if (container == null)
			{
				throw new ArgumentNullException(nameof(container));
			}

			// Registration is skipped for a container seen before, so calling this twice does not
			// register the providers a second time.
			if (Containers.TryGetValue(container, out _))
			{
				return container;
			}

			// cache registration
			if (cacheDuration != TimeSpan.Zero)
			{
				container.Register(
					Component
						.For<ITechnicianInfoProvider>()
						.ImplementedBy<TechnicianInfoProviderCacheDecorator>()
						.DependsOn(Dependency.OnValue("cacheDuration", cacheDuration))
						.LifestyleSingleton());
			}

			// technician info db access registration
			container
				.Register(
					Component
						.For<ITechnicianInfoProvider>()
						.ImplementedBy<SqlTechnicianInfoProvider>()
						.DependsOn(Dependency.OnValue("connectionString", databaseConnectionString))
						.LifestyleSingleton(),
					Component
						.For<ITechnicianSettingsProvider>()
						.ImplementedBy<SqlTechnicianSettingsProvider>()
						.DependsOn(Dependency.OnValue("connectionString", databaseConnectionString))
						.LifestyleSingleton(),
					Component.For<IContractPrintoutSettingsProvider>().
						ImplementedBy<TechnicianPrintoutSettingsProvider>().
						LifestyleSingleton()
				);

			// Added only after registration succeeded, so a failed Register call can be retried.
			Containers.AddOrUpdate(container, null);

			return container;
		}
	}
}
