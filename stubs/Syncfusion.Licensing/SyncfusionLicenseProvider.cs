// Stand-in for the control vendor's licence registration (see README). The stand-in controls need
// no licence: a key given here is neither checked nor kept, and nothing is unlocked by it.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
