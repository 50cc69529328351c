/*
 * Kinds of environment EnvironmentAttribute can tag; Standard is the only member.
 */
namespace PRIBEZA.App.Auth.Attributes
{
    #region Internal Enums
    internal enum EnvironmentType
    {
        Standard
    }
    #endregion
}
