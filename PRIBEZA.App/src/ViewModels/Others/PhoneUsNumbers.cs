/*
 * Internal enum whose member values are the phone numbers themselves.
 */
namespace PRIBEZA.App.ViewModels.Others
{
    internal enum PhoneUsNumbers
    {
        Individuals = 132861,
        Business = 132866,
        Superannuation = 131020
    }
}
