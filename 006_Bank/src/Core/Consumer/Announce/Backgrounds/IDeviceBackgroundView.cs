/*
 * Supplies a background's content asynchronously, as a Stream returned through a Task.
 */
using Enterprise.Serialization;
using System.IO;
using System.Threading.Tasks;

namespace Core.Consumer.Announce.Backgrounds
{
    [DataRoot("background")]
    public interface IDeviceBackgroundView
    {
        Task<Stream> GetContentStream();
    }
}
