using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// Represents the current status of a CredentialTask.
    /// </summary>
    #region Public Enums
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CredentialTaskStatus
    {
        /// <summary>
        /// The task has been submitted.
        /// </summary>
        [EnumMember(Value = "Submitted")]
        Submitted,

        /// <summary>
        /// The task is returning the success status message.
        /// </summary>
        [EnumMember(Value = "Success")]
        Success,

        /// <summary>
        /// The task is returning the cancelled status message.
        /// </summary>
        [EnumMember(Value = "Cancelled")]
        Cancelled,

        /// <summary>
        /// The task is returning the failed status message.
        /// </summary>
        [EnumMember(Value = "Failed")]
        Failed,

        /// <summary>
        /// The task is returning the timeout status message.
        /// </summary>
        [EnumMember(Value = "Timeout")]
        Timeout,

        /// <summary>
        /// The task is currently pending.
        /// </summary>
        [EnumMember(Value = "Pending")]
        Pending,

        /// <summary>
        /// The task is returning the technical error status message.
        /// </summary>
        [EnumMember(Value = "TechnicalError")]
        TechnicalError,

        /// <summary>
        /// The task is currently in progress.
        /// </summary>
        [EnumMember(Value = "InProgress")]
        InProgress
    }
    #endregion
}
