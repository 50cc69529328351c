using System;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// The sign-in's identity strength is lower than required.
    /// </summary>
    internal class OnlineAccessStrengthException : Exception
    {
        internal OnlineAccessStrengthException() : base("The sign-in's identity strength is lower than required.")
        {
        }
    }
}
