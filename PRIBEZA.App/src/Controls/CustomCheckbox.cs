using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// A check box drawn with the app's checkbox images by its platform renderer.
    /// </summary>
    public class CustomCheckbox : CheckBox
    {
    }
}
