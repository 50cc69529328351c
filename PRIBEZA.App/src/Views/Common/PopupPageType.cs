/*
 * Three popup kinds, implicitly numbered 0, 1 and 2 in order.
 */
namespace PRIBEZA.App.Views.Common
{
    public enum PopupPageType
    {
        Dialog,
        ActionSheet,
        MultiOrientation
    }
}
