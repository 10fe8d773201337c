/*
 * Wraps a single untyped CryptoObject value and has no behaviour.
 */
namespace RalreLia.BioMetrics
{
    public class SYMEREXBiometrics
    {
        public object CryptoObject { get; set; }

    }
}
