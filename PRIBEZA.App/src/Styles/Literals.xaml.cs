using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Styles
{
    /// <summary>
    /// The font family names and image file names by key.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Literals : ResourceDictionary
    {
        public Literals()
        {
            InitializeComponent();
        }
    }
}
