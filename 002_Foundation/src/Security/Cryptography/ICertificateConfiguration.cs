/*
 * Serializable certificate configuration whose FindCertificate returns an X509Certificate2. Its
 * default implementation is CertificateConfiguration.
 */
using System.Security.Cryptography.X509Certificates;
using Foundation.Serialization;

namespace Foundation.Security.Cryptography
{
    [DataObject("certificate_configuration", DefaultType = typeof(CertificateConfiguration))]
    public interface ICertificateConfiguration
    {
        X509Certificate2 FindCertificate();
    }
}
