using System;
using System.Runtime.CompilerServices;

namespace RalreLia.Config
{
    public class Configuration
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Configuration()
        {
        }

        public enum BuildConfig
        {
            Debug,
            Alpha,
            Lab,
            Release,
            UnitTest,
            Other
        }

        #region Constants

        // Config
        public static string ApplicationName
        {
            // The name is looked up on every read, so it follows the current localized text.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "title_main".ToLocalizedString(); }
        }

        public static Version ApplicationVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new Version(1, 0, "product_version".ToResourceInt(), 0); }
        }
        #endregion
    }
}
