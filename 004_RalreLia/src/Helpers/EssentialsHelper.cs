using static Xamarin.Essentials.Permissions;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace RalreLia.Helpers
{
    /// <summary>
    /// All methods used across a number of different controllers
    /// </summary>
    public static class EssentialsHelper
    {
        /// <summary>
        /// Check the status of the permission and ask for it if required
        /// </summary>
        /// <param name="permission">Permission to check</param>
        public static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T> (T permission)
            where T : BasePermission
        {
            // The user is asked only if the permission is not already granted; the returned status
            // may still be denied.
            var oStatus = await permission.CheckStatusAsync();
            if (oStatus != PermissionStatus.Granted)
            {
                oStatus = await permission.RequestAsync();
            }

            return oStatus;
        }
    }
}
