/*
 * A XAML-defined view compiled at build time; its code-behind only loads that markup on
 * construction.
 */
using PRIBEZA.App.Converters;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RowComponent : Base.BaseComponent
    {
        public RowComponent()
        {
            // Builds the elements declared in XAML; named elements stay null until this returns.
            InitializeComponent();
        }
    }
}
