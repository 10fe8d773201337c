/*
 * Keeps an image as raw bytes in _data, which DecodeData and EncodeData reach directly. The
 * serializer sees it as text: encoding through ToBase64Url on read and FromBase64Mixed on write.
 */
using Enterprise;
using Enterprise.Serialization;

namespace Bank.Online.Deposits
{
    [DataRoot("image")]
    public class DepositImage : IDepositImage
    {
        private byte[] _data;

        [DataProperty("content_type", DataSetType.Key)]
        public string ContentType { get; set; }

        [DataProperty("content", DataSetType.Key)]
        public string Data
        {
            get
            {
                // A null buffer yields null instead of an encoded string.
                return _data == null ? null : _data.ToBase64Url();
            }
            set
            {
                _data = value.FromBase64Mixed();
            }
        }

        public byte[] DecodeData()
        {
            return _data;
        }

        public void EncodeData(byte[] content)
        {
            _data = content;
        }
    }
}
