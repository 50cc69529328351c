/*
 * Backs a resource dictionary declared in XAML, which the attribute below compiles at build time.
 */
using PRIBEZA.App.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardViewStyles : ResourceDictionary
    {
        public CardViewStyles()
        {
            // Loads the XAML-declared resources into this dictionary.
            InitializeComponent();
        }
    }
}
