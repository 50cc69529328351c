/*
 * Two switch types: the default one and a question style.
 */
namespace PRIBEZA.App.Common
{
    public enum SwitchType
    {
        Default,
        Question
    }
}
