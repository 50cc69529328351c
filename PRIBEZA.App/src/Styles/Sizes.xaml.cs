using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Styles
{
    /// <summary>
    /// The font sizes by name: Title, Header, Body, Medium, Small and Caption.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sizes : ResourceDictionary
    {
        public Sizes()
        {
            InitializeComponent();
        }
    }
}
