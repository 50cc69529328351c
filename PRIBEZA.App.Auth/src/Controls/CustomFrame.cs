using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Controls
{
    /// <summary>
    /// A frame the platform renderer draws with its corner radius.
    /// </summary>
    internal class CustomFrame : Frame
    {
    }
}
