using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// The app's on/off switch.
    /// </summary>
    public class SwitchComponent : Switch
    {
        public SwitchComponent()
        {
            OnColor = Color.FromHex("#0E8387");
        }
    }
}
