/*
 * Builds one transaction row in code: a grid whose narrow left strip takes its colour from the
 * bound TransactionStatusColor, and whose right column stacks name and status labels above a
 * separator line. The binding paths resolve against whatever binding context the returned view
 * receives. Styles are looked up by key in the page's own resources first, then in the
 * application's resources.
 */
using PRIBEZA.App.Views.Common;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using Xamarin.Essentials;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Components;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
	public partial class EmploymentIncomeView : BaseContentPage<EmploymentIncomeViewModel>, IDataInitialisation
	{
		private object LoadTransactionItemTemplate()
		{
			var grid = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				ColumnSpacing = 0
			};
			AutomationProperties.SetIsInAccessibleTree(grid, false);
			// The fixed 8-unit first column sets the width of the status strip, and the star
			// column gives the details all the remaining width.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var statusIndicator = new ContentView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetColumn(statusIndicator, 0);
			Grid.SetRow(statusIndicator, 0);
			statusIndicator.SetBinding(VisualElement.BackgroundColorProperty, "TransactionStatusColor");
			grid.Children.Add(statusIndicator);

			// The separator is added last, so it draws along the bottom of each row.
			var details = new StackLayout
			{
				Padding = new Thickness(0, 15, 0, 0)
			};
			Grid.SetColumn(details, 1);
			Grid.SetRow(details, 0);

			var nameLabel = new Label();
			nameLabel.SetBinding(Label.TextProperty, "Name");
			nameLabel.Style = FindStyleResource("Heading4LabelStyle");
			nameLabel.Padding = new Thickness(14, 0, 16, 5);
			details.Children.Add(nameLabel);

			var statusLabel = new Label();
			statusLabel.SetBinding(Label.TextProperty, "StatusText");
			statusLabel.Style = FindStyleResource("ReadinessLabelStyle");
			statusLabel.Padding = new Thickness(14, 0, 16, 5);
			details.Children.Add(statusLabel);

			var separator = new SeparatorLineComponent
			{
				Style = FindStyleResource("SeparatorLineStyle")
			};
			details.Children.Add(separator);

			grid.Children.Add(details);
			return grid;
		}

		private Style FindStyleResource(string key)
		{
			// A page-level key wins over an application-level key with the same name.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return (Style)value;
			return (Style)Application.Current.Resources[key];
		}
	}
}
