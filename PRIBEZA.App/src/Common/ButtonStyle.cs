/*
 * Enum of button styles; Default is 0, so an unset value reads as Default.
 */
namespace PRIBEZA.App.Common
{
    public enum ButtonStyle
    {
        Default,
        Primary,
        Secondary,
    }
}
