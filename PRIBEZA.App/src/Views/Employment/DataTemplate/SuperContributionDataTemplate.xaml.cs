/*
 * Code-behind for a compiled XAML data template that loads its markup and gives one named element
 * an automation identifier.
 */
using PRIBEZA.App.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Employment.DataTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SuperContributionDataTemplate : Views.TemplateViews.BaseDataTemplate
    {
		public SuperContributionDataTemplate()
		{
			InitializeComponent();
		}

		public override void InitialiseAutomation()
		{
			// SuperNameAndValue is assigned by InitializeComponent, so this only works after the
			// constructor has run.
			SuperNameAndValue.AutomationId = "SuperNameAndValue";
		}
	}
}
