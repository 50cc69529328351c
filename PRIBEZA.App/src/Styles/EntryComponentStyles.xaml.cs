/*
 * Code-behind for a compiled XAML resource dictionary; the constructor loads its entries.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Styles {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EntryComponentStyles : ResourceDictionary {
		public EntryComponentStyles() {
			// Without this call the dictionary holds none of its XAML resources.
			InitializeComponent();
		}
	}
}
