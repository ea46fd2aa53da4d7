using UnityEngine;
using System;
using System.Text;
using System.IO;

namespace CI.HttpClient
{

    /// <summary>
    /// Holds a Google data API string as the HTTP message body.
    /// </summary>
    public class GDataContent : IHttpContent
    {
        /// <summary>
        /// The media type is sent exactly as given, with no charset appended.
        /// </summary>
        private const string DEFAULT_MEDIA_TYPE = "text/plain";

        private readonly UserProfile _user;
        private readonly string _mediaType;

      

        /// <summary>
        /// Initializes a new instance of the GDataContent class.
        /// </summary>
        public GDataContent(UserProfile user)
        {
            this._user = user;
            this._mediaType = DEFAULT_MEDIA_TYPE;
        }


        /// <summary>
        /// Initializes a new instance of the GDataContent class.
        /// </summary>
        public GDataContent(UserProfile user, Encoding encoding)
        {
            this._user = user;
            this._mediaType = DEFAULT_MEDIA_TYPE;
        }


        /// <summary>
        /// Initializes a new instance of the GDataContent class.
        /// </summary>
        public GDataContent(UserProfile user, Encoding encoding, string mediaType)
        {
            this._user = user;
            // Only this constructor takes a media type; the other two always use text/plain.
            this._mediaType = mediaType;
        }


        /// <summary>
        /// Gets the user profile held as content.
        /// </summary>
        public UserProfile GetUserInfo()
        {
            // Returns the same profile instance that was passed to the constructor.
            return _user;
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
            // The length is the character count of the user's name; a null user or name throws
            // here.
            return this._user.name.Length;
        }


        /// <summary>
        /// Gets a string representation of the media type of this content.
        /// </summary>
        public string GetContentType()
        {
            return this._mediaType;
        }


        /// <summary>
        /// Reads the content as a byte array.
        /// </summary>
        public byte[] ReadAsByteArray()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Reads the content as a stream.
        /// </summary>
        public Stream ReadAsStream()
        {
            throw new NotImplementedException();
        }
    }
}
