using System.Security.Cryptography.X509Certificates;
using Foundation.Serialization;

namespace Foundation.Security.Cryptography
{
    /// <summary>
    /// Finds a certificate in a certificate store by thumbprint.
    /// </summary>
    [DataObject("certificate_configuration")]
    public class CertificateConfiguration : ICertificateConfiguration
    {
        [DataProperty("store_name")]
        public StoreName StoreName { get; set; } = StoreName.My;

        [DataProperty("store_location")]
        public StoreLocation StoreLocation { get; set; } = StoreLocation.CurrentUser;

        [DataProperty("thumbprint")]
        public string Thumbprint { get; set; }

        /// <summary>
        /// Returns the first matching certificate, or null when the store holds none.
        /// </summary>
        public X509Certificate2 FindCertificate()
        {
            var store = new X509Store(StoreName, StoreLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                var found = store.Certificates.Find(X509FindType.FindByThumbprint, Thumbprint, false);
                return found.Count > 0 ? found[0] : null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
