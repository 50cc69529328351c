using System;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// The request could not be sent.
    /// </summary>
    internal class HttpClientException : Exception
    {
        internal HttpClientException() : base("The request could not be sent.")
        {
        }
    }
}
