using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Controls
{
    /// <summary>
    /// Auth's toolbar item.
    /// </summary>
    internal class CustomToolbarItem : ToolbarItem
    {
    }
}
