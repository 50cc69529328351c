using System;
using PRIBEZA.App.Auth.Contracts;

namespace PRIBEZA.App.Session.Exceptions
{
    /// <summary>
    /// The server is showing its maintenance page, so no session can be used.
    /// </summary>
    public class SessionUnavailableException : Exception, ISessionUnavailableException
    {
    }
}
