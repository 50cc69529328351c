/*
 * Code-behind for a resource dictionary whose entries are declared in compiled XAML and loaded
 * when an instance is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Styles {
    /// <summary>
    ///         Styles/ButtonComponentStyles.xaml
    ///         interaction logic for ButtonComponentStyles.xaml</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonComponentStyles : ResourceDictionary
    {
        public ButtonComponentStyles()
        {
            // This generated call fills the dictionary from its XAML; without it the instance
            // stays empty.
            InitializeComponent();
        }
    }
}
