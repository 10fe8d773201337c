/*
 * Carries a statement document as raw bytes inside a service acknowledgement. The bytes are loaded
 * from an array or a stream and shown to the serializer as base64url text in EncodedContent. When
 * the object is deserialized, setting EncodedContent decodes the text into the same byte field, so
 * the text and the bytes are one piece of state. Dispose zeroes the bytes and then drops them,
 * after which EncodedContent and ToContentByteArray both return null.
 */
using System;

using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System.IO;

namespace Bank.Online.Accounts.Statements
{
	[DataRoot("stream")]
    public class EStatementResponse : Ack, IDisposable
    {
		public EStatementResponse()
        { }

		public EStatementResponse(byte[] model)
        {
            // The caller's array is kept itself and not copied, so the caller's later changes show
            // here, and Dispose zeroes the caller's array as well.
            this.FromArray(model);
        }

        public EStatementResponse(Stream model)
        {
            this.FromStream(model);
        }

        [DataProperty("content_type")]
        public string ContentType { get; protected internal set; }

        [DataAttribute("content")]
        public string EncodedContent
        {
            get
            {
                // When there are no bytes, the result is null and not an empty string.
                if (this._model == null)
                    return null;
                else return this._model.ToBase64Url();
            }
            protected internal set
            {
                // The text is decoded with FromBase64Mixed, while the getter encodes with
                // ToBase64Url.
                this._model = value.FromBase64Mixed();
            }
        }

        [DataAttribute("attachment_name")]
        public string AttachmentName { get; protected internal set; }

        private byte[] _model;


        public void FromArray(byte[] content)
        {
            this._model = content;
        }

        public void FromStream(Stream content)
        {
            // Reading starts from position 0 wherever the stream was left, which needs a seekable
            // stream with a known Length.
            content.Seek(0, SeekOrigin.Begin);
            this._model = new byte[content.Length];
            // A single Read may return fewer bytes than requested, so reading repeats until the
            // buffer is full or the stream ends.
            int offset = 0;
            while (offset < this._model.Length)
            {
                int read = content.Read(this._model, offset, this._model.Length - offset);
                // If the stream ends early, the unread tail of the buffer keeps its initial zero
                // bytes.
                if (read <= 0)
                    break;
                offset += read;
            }
        }

        public byte[] ToContentByteArray()
        {
            return this._model;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (this._model != null)
                {
                    // Clearing zeroes the array itself, so any other holder of the same array,
                    // such as the caller of FromArray, also sees zeros.
                    Array.Clear(this._model, 0, this._model.Length);
                    this._model = null;
                }

                // Setting the flag makes a second call to Dispose do nothing.
                this._disposed = true;
            }
        }

        bool _disposed = false;

        /// <summary>
        /// Lets a MemoryStream be returned where an EStatementResponse is expected. A null stream
        /// gives null, not an empty response.
        /// </summary>
        public static implicit operator EStatementResponse(MemoryStream right)
        {
            if (right != null)
                return new EStatementResponse(right);
            else return null;
        }
    }
}
