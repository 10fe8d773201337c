/*
 * Contract for a collection of configuration providers that share one environment. It reports
 * pending changes and the last modification time, builds the root section, and can be invalidated
 * or locked.
 */
namespace Foundation.Configuration
{
    using System;
    using System.Collections.Generic;

    public interface IConfigurationManager : ICollection<IConfigurationProvider>
    {
        bool IsLocked
        {
            get;
        }

        IConfigurationEnvironment Environment
        {
            get;
            set;
        }

        bool ChangesPending
        {
            get;
        }

        DateTime? LastModified
        {
            get;
        }
        IConfigurationSection GetConfigurationRoot();
        void Invalidate();
        ILockRemovalToken Lock();
    }
}
