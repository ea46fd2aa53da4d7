using UnityEngine;
using System;
using System.Text;
using System.IO;
using LitJson;


namespace CI.HttpClient
{

    /// <summary>
    /// Holds a JSON string as the HTTP message body.
    /// </summary>
    public class JsonContent : IHttpContent
    {
        private const string DEFAULT_MEDIA_TYPE = "application/json";

        private readonly string _content;
        private readonly Encoding _encoding;
        private readonly string _mediaType;

        /// <summary>
        /// Filled on the first read and reused after that, so the reported length and the body come
        /// from the same bytes.
        /// </summary>
        private byte[] _serialisedContent;

      

        /// <summary>
        /// Initializes a new instance of the JsonContent class.
        /// </summary>
        public JsonContent(string content)
        {
            this._content = content;
            this._encoding = Encoding.UTF8;
            this._mediaType = DEFAULT_MEDIA_TYPE;
        }


        /// <summary>
        /// Initializes a new instance of the JsonContent class.
        /// </summary>
        public JsonContent(string content, Encoding encoding)
        {
            this._content = content;
            this._encoding = encoding;
            this._mediaType = DEFAULT_MEDIA_TYPE;
        }


        /// <summary>
        /// Initializes a new instance of the JsonContent class.
        /// </summary>
        public JsonContent(string content, Encoding encoding, string mediaType)
        {
            this._content = content;
            this._encoding = encoding;
            this._mediaType = mediaType;
        }


        /// <summary>
        /// Gets the way to read the content.
        /// </summary>
        public ContentReadAction ContentReadAction
        {
            get { return ContentReadAction.ByteArray; }
        }


        /// <summary>
        /// Gets the length of this content.
        /// </summary>
        public long GetContentLength()
        {
            // Encodes the content on the first call; a null content string throws here.
            return this.ReadAsByteArray().Length;
        }


        /// <summary>
        /// Gets a string representation of the media type of the content.
        /// </summary>
        public string GetContentType()
        {
            // With UTF-8 this gives "application/json; charset=utf-8"; a null encoding throws.
            return this._mediaType + "; charset=" + this._encoding.WebName;
        }


        /// <summary>
        /// Reads the content as a byte array.
        /// </summary>
        public byte[] ReadAsByteArray()
        {
            if (this._serialisedContent == null)
            {
                // Computed only once; content and encoding are readonly, so the cached bytes stay
                // valid.
                this._serialisedContent = this._encoding.GetBytes(this._content);
            }

            return this._serialisedContent;
        }


        /// <summary>
        /// Reads the content as a stream.
        /// </summary>
        public Stream ReadAsStream()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Gets a string representation of the content.
        /// </summary>
        public string GetContent()
        {
            return _content;
        }
    }
}
