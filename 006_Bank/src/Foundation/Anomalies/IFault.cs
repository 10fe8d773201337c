using Enterprise.ServiceModel;

namespace Foundation.Anomalies {
    /// <summary>
    /// Marks a response as a fault outright, whatever details it carries. A fault still answers as
    /// an acknowledgement, with a status code, a message and request errors.
    /// </summary>
    public interface IFault : IAck {
    }
}
