using System;
using Castle.Windsor;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Windsor
{
    /// <summary>
    ///     Install extensions
    /// </summary>
    public static class InstallationExtender
    {
        /// <summary>
        ///     Install the package
        /// </summary>
        /// <param name="container">
        ///     The Windsor container to install to.
        /// </param>
        /// <returns>
        ///     Fluent API
        /// </returns>
        public static IWindsorContainer InstallPrintoutsMetaData(this IWindsorContainer container)
        {
            // Fail at once with the argument name, before any installer runs, rather than when an
            // extension call is made on a null container.
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            container.Install
                (
                    new RootPrintoutsMetaInfoInstaller()
                );
            // The same container is returned so further registrations can be chained after this
            // call.
            return container;
        }
    }
}
