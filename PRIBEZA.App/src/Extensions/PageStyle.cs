/*
 * Lists page layout styles; Default is 0, so an unset value means Default.
 */
namespace PRIBEZA.App.Extensions
{
    public enum PageStyle
    {
        Default,
        OnlyUseSafeAreaValues,
        PageWithButton,
        PageWithButtonAndText,
        PageWithDisclaimer
    }
}
