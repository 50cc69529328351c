using System;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// The identity token failed validation.
    /// </summary>
    internal class TokenValidationException : Exception
    {
        internal TokenValidationException() : base("The identity token failed validation.")
        {
        }
    }
}
