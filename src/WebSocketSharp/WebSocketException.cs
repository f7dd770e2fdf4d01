/*
 * Exception that carries a CloseStatusCode. Each internal constructor forwards to the
 * three-argument one, passing CloseStatusCode.Abnormal when no code is given and null for an
 * absent message or inner exception. That constructor hands Exception either the message or, when
 * the message is null, the text from code.GetMessage(), and then stores the code, which Code
 * returns.
 */
using System;

namespace WebSocketSharp
{
    /// <summary>
    /// Represents the exception that occurs when a <see cref="WebSocket"/> gets a fatal error.
    /// </summary>
    public class WebSocketException : Exception
    {
        /// <summary>
        /// Set only in the constructor; after that it is only read through Code.
        /// </summary>
        private CloseStatusCode _code;

        #region Internal constructors

        internal WebSocketException()
        : this(CloseStatusCode.Abnormal, null, null)
        {
        }

        internal WebSocketException(Exception innerException)
        : this(CloseStatusCode.Abnormal, null, innerException)
        {
        }

        internal WebSocketException(string message)
        : this(CloseStatusCode.Abnormal, message, null)
        {
        }

        internal WebSocketException(CloseStatusCode code)
        : this(code, null, null)
        {
        }

        internal WebSocketException(string message, Exception innerException)
        : this(CloseStatusCode.Abnormal, message, innerException)
        {
        }

        internal WebSocketException(CloseStatusCode code, Exception innerException)
        : this(code, null, innerException)
        {
        }

        internal WebSocketException(CloseStatusCode code, string message)
        : this(code, message, null)
        {
        }

        /// <summary>
        /// Only null falls back to code.GetMessage(), so an empty message is kept. For example, new
        /// WebSocketException(CloseStatusCode.Abnormal) takes its message from GetMessage.
        /// </summary>
        internal WebSocketException(CloseStatusCode code, string message, Exception innerException)
        : base(message ?? code.GetMessage(), innerException)
        {
            _code = code;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the status code indicating the cause of the exception.
        /// </summary>
        public CloseStatusCode Code
        {
            get
            {
                return _code;
            }
        }

        #endregion
    }
}
