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
            Other,
            DEV,
            QA,
            UAT,
            PROD,
            Production = PROD,
            UITesting
        }

        /// <summary>
        /// Environment variable that holds the address of the bank's online service, e.g.
        /// http://127.0.0.1:5080/.
        /// </summary>
        public const string ServiceUriVariable = "RALRELIA_SERVICE_URI";

        /// <summary>
        /// Environment variable that names the build configuration (a BuildConfig name); when it is
        /// not set, debug builds are DEV and all others PROD.
        /// </summary>
        public const string BuildConfigVariable = "RALRELIA_BUILD_CONFIG";

        /// <summary>
        /// Environment variable that holds the crash reporting and analytics app secret.
        /// </summary>
        public const string AppCenterIdVariable = "RALRELIA_APPCENTER_ID";

        public static BuildConfig GetBuildConfig()
        {
            if (Enum.TryParse(Environment.GetEnvironmentVariable(BuildConfigVariable), true, out BuildConfig config))
            {
                return config;
            }
#if DEBUG
            return BuildConfig.DEV;
#else
            return BuildConfig.PROD;
#endif
        }

        public static string GetAppCenterId()
        {
            return Environment.GetEnvironmentVariable(AppCenterIdVariable) ?? string.Empty;
        }

        /// <summary>
        /// True when the app runs under the test cloud, which sets XAMARIN_TEST_CLOUD to 1.
        /// </summary>
        public static bool IsTestCloudEnabled()
        {
            return Environment.GetEnvironmentVariable("XAMARIN_TEST_CLOUD") == "1";
        }

        /// <summary>
        /// The base address of the bank's online service, read from RALRELIA_SERVICE_URI.
        /// </summary>
        public static Uri InitBaseUri()
        {
            var address = Environment.GetEnvironmentVariable(ServiceUriVariable);
            if (string.IsNullOrWhiteSpace(address))
            {
                throw new InvalidOperationException($"{ServiceUriVariable} is not set; it must hold the bank service address.");
            }
            // Actions are joined to the base as relative paths, so the base ends with a slash.
            return new Uri(address.EndsWith("/") ? address : address + "/");
        }

        /// <summary>
        /// The base address of the non-financial services, which the same bank service serves.
        /// </summary>
        public static Uri GetAlternateBaseUri()
        {
            return InitBaseUri();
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
