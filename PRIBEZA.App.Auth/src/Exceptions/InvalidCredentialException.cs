using System;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// The issued credential has no private key.
    /// </summary>
    internal class InvalidCredentialException : Exception
    {
        internal InvalidCredentialException() : base("The issued credential has no private key.")
        {
        }
    }
}
