namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// Represents the type of Security Attributes endpoint being executed.
    /// </summary>
    #region Internal Enums
    internal enum SecurityAttributesEndpoint
    {
        /// <summary>
        /// The "Ranking" endpoint type.
        /// </summary>
        Ranking,

        /// <summary>
        /// The "Identity IP Level" endpoint type.
        /// </summary>
        IdentityIpLevel,

        /// <summary>
        /// The "Client IP Level" endpoint type.
        /// </summary>
        ClientIpLevel,

        Invitation,

        SecurityAttributes
    }
    #endregion
}
