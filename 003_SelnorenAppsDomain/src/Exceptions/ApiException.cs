using System;

namespace Selnoren.Apps.Domain.Exceptions
{
    /// <summary>
    /// An error reply from the server: the detail message becomes Message, and the error code and
    /// description are kept for the services to act on.
    /// </summary>
    public class ApiException : Exception
    {
        public int Code { get; }

        public string Description { get; }

        public ApiException(string errorDetailMessage, int errorCode, string errorDescription) : base(errorDetailMessage)
        {
            this.Code = errorCode;
            this.Description = errorDescription;
        }
    }
}
