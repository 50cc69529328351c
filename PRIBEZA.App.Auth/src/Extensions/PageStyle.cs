/*
 * Layout variants a page can use, from Default to Form; Default is 0, so an unset value means
 * Default.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    #region Internal Enums
    internal enum PageStyle
    {
        Default,
        PageWithButton,
        PageWithButtonBottomText,
        PageWithDisclaimer,
        PageWithButtonHelpText,
        PageWithButtonAndBottomLabel,
        BottomButtonWithHelpText,
        Form
    }
    #endregion
}
