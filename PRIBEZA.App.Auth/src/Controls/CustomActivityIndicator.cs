using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Controls
{
    /// <summary>
    /// Auth's spinner.
    /// </summary>
    internal class CustomActivityIndicator : ActivityIndicator
    {
    }
}
