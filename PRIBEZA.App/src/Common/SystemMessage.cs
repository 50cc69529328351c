/*
 * Lists the system messages, each with an Order attribute whose values repeat, such as 1 for both
 * app update messages and 3 for all three platform support messages.
 */
namespace PRIBEZA.App.Common
{
    public enum SystemMessage
    {
        [Attributes.Order(1)]
        AppUpdateAvailable,

        [Attributes.Order(1)]
        AppUpdateRequired,

        [Attributes.Order(2)]
        AuthenticationUnavailable,

        [Attributes.Order(3)]
        PlatformAndAuthenticationSupportHasEnded,

        [Attributes.Order(3)]
        PlatformSupportHasEnded,

        [Attributes.Order(3)]
        PlatformSupportIsEnding,
    }
}
