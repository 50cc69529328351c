using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// The app's busy indicator.
    /// </summary>
    public class CustomActivityIndicator : ActivityIndicator
    {
    }
}
