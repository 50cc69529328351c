/*
 * Log types whose EnumMember gives serializers that honour it camel-case text such as
 * "managedError".
 */
using System.Runtime.Serialization;

namespace PRIBEZA.App.Models.Diagnostics
{
    public enum LogType
    {
        [EnumMember(Value = "managedError")]
        ManagedError,
        [EnumMember(Value = "appleError")]
        AppleError,
        [EnumMember(Value = "handledError")]
        HandledError
    }
}
