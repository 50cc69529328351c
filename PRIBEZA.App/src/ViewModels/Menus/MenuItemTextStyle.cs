/*
 * Menu item text styles; Default is zero and Separator is 2.
 */
namespace PRIBEZA.App.ViewModels.Menus
{
    public enum MenuItemTextStyle
    {
        Default,
        Title,
        Separator
    }
}
