using System;
using TinyMessenger;

namespace PRIBEZA.App.Auth.Messages
{
    /// <summary>
    /// Carries the sign-in redirect the browser handed back to the app.
    /// </summary>
    internal class AuthenticationResultMessage : ITinyMessage
    {
        #region Constructor
        internal AuthenticationResultMessage(Uri uri)
        {
            Uri = uri;
        }
        #endregion

        #region Properties
        public object Sender => null;

        internal Uri Uri { get; }
        #endregion
    }
}
