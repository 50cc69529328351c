using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth.Exceptions
{
    /// <summary>
    /// Represents the type of CMA endpoint being executed.
    /// </summary>
    #region Internal Enums
    internal enum CredentialServiceEndpoint
    {
        /// <summary>
        /// The "Create Credential" endpoint type.
        /// </summary>
        [Description("Create Credential")]
        CreateCredential,

        /// <summary>
        /// The "Get Task" endpoint type.
        /// </summary>
        [Description("Get Task")]
        GetTask,

        /// <summary>
        /// The "Get Credential" endpoint type.
        /// </summary>
        [Description("Get Credential")]
        GetCredential
    }
    #endregion
}
