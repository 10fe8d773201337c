/*
 * Declares the handler signature for biometrics activation events, taking
 * ActivateBioMetricsEventArgs.
 */
namespace RalreLia.Authentication.Offers
{
    public delegate void ActivateBioMetricsDelegate(object o, ActivateBioMetricsEventArgs e);
}
