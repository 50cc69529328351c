/*
 * Kinds of version to report; Default is the zero value.
 */
namespace PRIBEZA.App.Utilities
{
    public enum VersionType
    {
        Default,
        OperatingSystem
    }
}
