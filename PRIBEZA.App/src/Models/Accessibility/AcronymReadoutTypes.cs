/*
 * Chooses a long or short acronym readout; LongDescription is 0, the default.
 */
namespace PRIBEZA.App.Models.Accessibility
{
    public enum AcronymReadoutTypes
    {
        LongDescription,
        ShortDescription
    }
}
