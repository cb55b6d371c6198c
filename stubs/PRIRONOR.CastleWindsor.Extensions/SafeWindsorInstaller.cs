// Stand-in for the PRIRONOR.CastleWindsor.Extensions library, which no registry serves.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;

namespace PRIRONOR.CastleWindsor.Extensions
{
    /// <summary>
    /// An installer that runs its registrations once per container, however often it is installed.
    /// </summary>
    public abstract class SafeWindsorInstaller : IWindsorInstaller
    {
        private static readonly ConditionalWeakTable<IWindsorContainer, HashSet<Type>> Installed =
            new ConditionalWeakTable<IWindsorContainer, HashSet<Type>>();

        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            lock (Installed)
            {
                if (!Installed.GetOrCreateValue(container).Add(GetType()))
                {
                    return;
                }
            }

            DoInstall(container, store);
        }

        protected abstract void DoInstall(IWindsorContainer container, IConfigurationStore store);
    }
}
