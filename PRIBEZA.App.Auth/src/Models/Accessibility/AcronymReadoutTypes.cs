/*
 * Chooses whether an acronym is read out by its long or short description.
 */
namespace PRIBEZA.App.Auth.Models.Accessibility
{
    internal enum AcronymReadoutTypes
    {
        LongDescription,
        ShortDescription
    }
}
