using System;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// No user is signed in.
    /// </summary>
    internal class NotAuthenticatedException : Exception
    {
        internal NotAuthenticatedException() : base("No user is signed in.")
        {
        }
    }
}
