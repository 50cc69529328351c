/*
 * Reads the authenticated host, unauthenticated host and environment type from the
 * EnvironmentAttribute on an Environment member. If a member lacks the attribute, these calls
 * throw NullReferenceException.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    using PRIBEZA.App.Auth.Attributes;

    internal static class EnvironmentExtensions
    {
        internal static string GetAuthenticatedHost(this Environment value)
            => value.GetAttributeOfType<EnvironmentAttribute>().AuthenticatedHost;

        internal static string GetUnauthenticatedHost(this Environment value)
            => value.GetAttributeOfType<EnvironmentAttribute>().UnauthenticatedHost;

        internal static EnvironmentType GetEnvironmentType(this Environment value)
            => value.GetAttributeOfType<EnvironmentAttribute>().Type;
    }
}
