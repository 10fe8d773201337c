using System;
using Plugin.DeviceInfo;

namespace RalreLia.Helpers
{
    /// <summary>
    /// Compares version parts numerically, one by one. Missing parts count as 0, and every part
    /// must parse as an integer.
    /// </summary>
    public static class CheckOSVersion
    {
        /// <summary>
        /// Compare the current phone OS against a min OS
        /// </summary>
        /// <param name="sMinOSVersion">should be formatted as in: major.minor.patch</param>
        /// <returns>true means current version is LESS than min version (or any versions are missing)</returns>
        public static bool IsOSOlderThan(string sMinOSVersion)
        {
            // A null or blank minimum skips all checks and falls through to true.
            if (!String.IsNullOrWhiteSpace(sMinOSVersion))
            { 
                string[] arrMinVer = sMinOSVersion.Split('.');
                int iMajMin = Convert.ToInt32(arrMinVer[0]);

                string sPhoneOSVersion = CrossDeviceInfo.Current.Version;
                // An identical string returns before any parsing, so "9.3" against "9.3" is false.
                if (sPhoneOSVersion.Equals(sMinOSVersion))
                    return false;   // Exact match

                string[] arrPhoneVer = sPhoneOSVersion.Split('.');
                int iPhMaj = Convert.ToInt32(arrPhoneVer[0]);

                if (iMajMin > iPhMaj)
                    return true;    // Case: 9 vs 8
                if (iMajMin < iPhMaj)
                    return false;   // Case: 9 vs 10;

                // Minor part, for example min "9.3" against phone "9.2.5" gives 3 > 2, so true.
                iMajMin = arrMinVer.Length > 1 ? Convert.ToInt32(arrMinVer[1]) : 0;
                iPhMaj = arrPhoneVer.Length > 1 ? Convert.ToInt32(arrPhoneVer[1]) : 0;

                if (iMajMin > iPhMaj)
                    return true;

                if (iMajMin < iPhMaj)
                    return false;

                // Patch part, for example min "9.3" against phone "9.3.1" gives 0 against 1, so
                // false.
                iMajMin = arrMinVer.Length > 2 ? Convert.ToInt32(arrMinVer[2]) : 0;
                iPhMaj = arrPhoneVer.Length > 2 ? Convert.ToInt32(arrPhoneVer[2]) : 0;

                if (iMajMin > iPhMaj)
                    return true;
                // An equal patch means the phone is not older. "9.3" against "9.3.0" is false.
                if (iMajMin <= iPhMaj)
                    return false;
            }

            return true;
        }
    }
}
