using Selnoren.Apps.Domain.Enumeration;
using System;

namespace Selnoren.Apps.Domain.Exceptions
{
    /// <summary>
    /// An error for the app to show. Raised from an ExceptionCode, the message is the member name
    /// and ErrorCode its number; raised from a server error, they are the server's description
    /// and code.
    /// </summary>
    public class RaltelorException : Exception
    {
        public int ErrorCode { get; }

        public RaltelorException(ExceptionCode code) : base(code.ToString())
        {
            this.ErrorCode = (int)code;
        }

        public RaltelorException(int errorCode, string description) : base(description)
        {
            this.ErrorCode = errorCode;
        }
    }
}
