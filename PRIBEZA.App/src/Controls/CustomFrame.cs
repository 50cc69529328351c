using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// A frame whose platform renderer draws the app's rounded border and shadow.
    /// </summary>
    public class CustomFrame : Frame
    {
    }
}
