/*
 * Where imported data came from; Manual is the zero default.
 */
namespace PRIBEZA.App.Utilities
{
    public enum ImportSource
    {
        Manual,
        Cloud
    }
}
