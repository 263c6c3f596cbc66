using System;
using System.Net.Http;


namespace DRAVEVIO.SmartSensor.Common.Network.Error
{
    /// <summary>
    /// Message is always empty, so the cause is read from InnerException and the timed-out message
    /// from Request.
    /// </summary>
    public class HttpRequestTimeOutException : Exception
    {
        /// <summary>
        /// HttpRequestTimeOutException encapsulates timeout error for an 
        /// http request. The request feild contains the actual HttpRequestMessage 
        /// that timedout.
        /// This allows the service managing the HttpRequestTimeOutException to 
        /// retry the request if needed, or pass the HttpRequestTimeOutException
        /// to it's own client so the client can retry.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="innerException"></param>
        public HttpRequestTimeOutException( HttpRequestMessage request, Exception innerException ) : base( string.Empty, innerException )
        {
            Request = request;
        }

        /// <summary>
        /// Get-only. HttpClient will not send the same message twice, so a retry has to build a
        /// copy of it.
        /// </summary>
        public HttpRequestMessage Request { get; }
    }
}
