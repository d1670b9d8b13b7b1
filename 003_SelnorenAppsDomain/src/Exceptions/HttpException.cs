using System;
using System.Net;

namespace Selnoren.Apps.Domain.Exceptions
{
    /// <summary>
    /// A reply with a status other than 200; the reason phrase becomes Message.
    /// </summary>
    public class HttpException : Exception
    {
        public HttpStatusCode StatusCode { get; }

        public HttpException(HttpStatusCode statusCode, string reasonPhrase) : base(reasonPhrase)
        {
            this.StatusCode = statusCode;
        }
    }
}
