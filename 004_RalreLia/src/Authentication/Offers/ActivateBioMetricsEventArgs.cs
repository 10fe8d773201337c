using System;

namespace RalreLia.Authentication.Offers
{
    /// <summary>
    /// Arguments for when activating biometrics is requested
    /// </summary>
    public class ActivateBioMetricsEventArgs : EventArgs
    {
        /// <summary>
        /// Whether or not the user would like to activate biometrics
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// Defauly constructor
        /// </summary>
        public ActivateBioMetricsEventArgs(bool state)
        {
            // True means the user chose to turn on fingerprint or face sign-in. False means the
            // user declined.
            State = state;
        }
    }
}
