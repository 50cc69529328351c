/*
 * Display variants for a switch control: Default or Question.
 */
namespace PRIBEZA.App.Auth.Controls
{
    #region Internal Enums
    internal enum SwitchType
    {
        Default,
        Question
    }
    #endregion
}
