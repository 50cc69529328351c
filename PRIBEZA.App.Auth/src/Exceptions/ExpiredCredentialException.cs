using System;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// The stored credential has expired.
    /// </summary>
    internal class ExpiredCredentialException : Exception
    {
        internal ExpiredCredentialException() : base("The stored credential has expired.")
        {
        }
    }
}
