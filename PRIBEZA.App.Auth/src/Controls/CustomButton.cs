using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Controls
{
    /// <summary>
    /// A button the platform renderer draws with its corner radius, border and background colour.
    /// </summary>
    internal class CustomButton : Button
    {
    }
}
