/*
 * Builds the return-progress page in code unless a runtime resource loader or XAML file provider
 * can supply its content, in which case it hands off to runtime loading and returns. On the
 * in-code path it creates a page-level resource dictionary, then nests a stack of header image,
 * labels, a processing card and a finalised section inside a scroll view inside a refresh view.
 * The processing parts bind visibility to IsFinalised through NotConverter, while the finalised
 * section binds to IsFinalised directly. The three named elements are copied to fields and
 * registered in the page's name scope once the tree is complete.
 */
#pragma warning disable CS1591

using System.Collections.Generic;
using System.Reflection;
using PRIBEZA.App.Components;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Converters;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views/TaxTimeLifeCycle/ProgressOfReturnView.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ProgressOfReturnView : global::PRIBEZA.App.Views.Common.BaseContentPage<global::PRIBEZA.App.ViewModels.TaxTimeLifeCycle.ProgressOfReturnViewModel>
	{
		
		/// <summary>
		/// Set at the end of the in-code path in InitializeComponent, after the whole tree is
		/// built, and registered in the name scope under the same name.
		/// </summary>
		public global::PRIBEZA.App.Controls.CustomLabel ProcessingHeading;
		
		public global::Xamarin.Forms.StackLayout ReturnFinalisedLayout;
		
		public global::PRIBEZA.App.Components.ButtonComponent ViewTaxReturnButton;
		
		/// <summary>
		/// Resources must be assigned before the keyed lookups below, because each lookup indexes
		/// Resources directly and casts the result.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent() {
			global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery resourceLoader;
			if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
				resourceLoader = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
				resourceLoader.AssemblyName = typeof(ProgressOfReturnView).GetTypeInfo().Assembly.GetName();
				resourceLoader.ResourcePath = "Views/TaxTimeLifeCycle/ProgressOfReturnView.xaml";
				resourceLoader.Instance = this;
				if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoader)) {
					__InitComponentRuntime();
					return;
				}
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null) {
				__InitComponentRuntime();
				return;
			}

			Resources = CreateResources();

			var notConverter = (IValueConverter)Resources["NotConverter"];
			var buttonHelpTextConverter = (IValueConverter)Resources["ButtonHelpTextConverter"];
			var cardBodyStyle = (Style)Resources["CardBodyStyle"];
			var cardGroupHeadingStyle = (Style)Resources["CardGroupHeadingTextLabelStyle"];
			var cardSectionFooterStyle = (Style)Resources["CardSectionFooterStyle"];

			var refreshView = new RefreshViewComponent();
			refreshView.SetBinding(RefreshViewComponent.IsRefreshingProperty, "IsRefreshing");
			refreshView.SetBinding(RefreshViewComponent.CommandProperty, "RefreshCommand");

			var scrollView = new ScrollViewComponent();

			var body = new StackLayout
			{
				Spacing = 8,
				BackgroundColor = (Color)Resources["DetailsBackgroundColor"]
			};

			var headerImage = new SvgCachedImage
			{
				Style = (Style)Resources["HeaderImageStyle"]
			};
			headerImage.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty, "ProcessingStatusImage");
			headerImage.Margin = new Thickness(0, 0, 0, 0);
			AutomationProperties.SetIsInAccessibleTree(headerImage, false);
			body.Children.Add(headerImage);

			var processingHeading = new CustomLabel();
			processingHeading.SetBinding(Label.TextProperty, "HeadingText");
			processingHeading.SetDynamicResource(VisualElement.StyleProperty, "HeadingTextLabelStyle");
			processingHeading.Margin = new Thickness(40, 11);
			body.Children.Add(processingHeading);

			var messageLabel = new CustomLabel();
			messageLabel.SetBinding(Label.TextProperty, "Message");
			messageLabel.SetDynamicResource(VisualElement.StyleProperty, "SubheadingTextLabelStyle");
			messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFinalised", converter: notConverter));
			body.Children.Add(messageLabel);

			var taxReturnInformationLabel = new CustomLabel();
			taxReturnInformationLabel.SetBinding(Label.TextProperty, "TaxReturnInformation");
			taxReturnInformationLabel.Style = cardGroupHeadingStyle;
			taxReturnInformationLabel.SetBinding(VisualElement.IsVisibleProperty, "IsFinalised");
			body.Children.Add(taxReturnInformationLabel);

			var processingLayout = new StackLayout();
			processingLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFinalised", converter: notConverter));
			processingLayout.Margin = new Thickness(0);
			processingLayout.Padding = new Thickness(0);
			processingLayout.Spacing = 8;

			var processingCard = new CardViewComponent
			{
				StyleClass = new List<string> { "SecondaryCardView", "NoShadows" }
			};
			processingCard.BodyStyle = cardBodyStyle;
			processingCard.Margin = (Thickness)Resources["CardViewMargin"];

			var processingGrid = new Grid
			{
				Style = (Style)Resources["CardBodyGridLayout"]
			};
			processingGrid.ColumnDefinitions = StarColumns();
			processingGrid.RowDefinitions = AutoRows(7);

			var statusItem = new NameAndValueComponent();
			statusItem.SetValue(NameAndValueComponent.NameTextProperty, "Status");
			statusItem.SetBinding(NameAndValueComponent.ValueTextProperty, "ProcessingStatusText");
			processingGrid.Children.Add(statusItem, 0, 0);

			var statusMessageLabel = new CustomLabel
			{
				Style = cardSectionFooterStyle
			};
			statusMessageLabel.SetBinding(Label.TextProperty, "StatusMessage");
			processingGrid.Children.Add(statusMessageLabel, 0, 1);

			var firstSeparator = new SeparatorLineComponent
			{
				Margin = new Thickness(-20, 0)
			};
			processingGrid.Children.Add(firstSeparator, 0, 2);

			var estimatedOutcomeItem = new NameAndValueComponent();
			estimatedOutcomeItem.SetValue(NameAndValueComponent.NameTextProperty, "Original estimated outcome");
			estimatedOutcomeItem.SetBinding(NameAndValueComponent.ValueTextProperty, "NoticeOutcomeAmount");
			processingGrid.Children.Add(estimatedOutcomeItem, 0, 3);

			var estimateNoteLabel = new CustomLabel
			{
				Style = cardSectionFooterStyle,
				Text = "This estimate may differ from your final assessment."
			};
			processingGrid.Children.Add(estimateNoteLabel, 0, 4);

			var secondSeparator = new SeparatorLineComponent
			{
				Margin = new Thickness(-20, 0)
			};
			processingGrid.Children.Add(secondSeparator, 0, 5);

			var estimatedIssueDateItem = new NameAndValueComponent();
			estimatedIssueDateItem.SetValue(NameAndValueComponent.NameTextProperty, "Estimated issue date");
			estimatedIssueDateItem.SetBinding(NameAndValueComponent.ValueTextProperty, "EstimatedCompletionDate");
			processingGrid.Children.Add(estimatedIssueDateItem, 0, 6);

			processingCard.Body.Add(processingGrid);
			processingLayout.Children.Add(processingCard);
			body.Children.Add(processingLayout);

			var returnFinalisedLayout = new StackLayout
			{
				Margin = new Thickness(0),
				Padding = new Thickness(0),
				Spacing = 8,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			returnFinalisedLayout.SetBinding(VisualElement.IsVisibleProperty, "IsFinalised");

			var outcomeCard = new CardViewComponent
			{
				StyleClass = new List<string> { "SecondaryCardView", "PrimaryButton" }
			};
			outcomeCard.BodyStyle = cardBodyStyle;
			outcomeCard.SetBinding(CardViewComponent.HasShadowProperty, "PaymentOptionsVisible");
			outcomeCard.SetValue(CardViewComponent.ButtonTextProperty, "Payment options");
			outcomeCard.SetBinding(CardViewComponent.ButtonCommandProperty, "ViewPaymentOptionsCommand");
			outcomeCard.SetBinding(CardViewComponent.ButtonIsVisibleProperty, "PaymentOptionsVisible");
			outcomeCard.SetBinding(CardViewComponent.ButtonHelpTextProperty, new Binding("PaymentOptionsVisible", converter: buttonHelpTextConverter));
			outcomeCard.SetValue(CardViewComponent.BottomTextProperty, "Opens via PRIBEZA Online");
			outcomeCard.SetBinding(CardViewComponent.BottomTextIsVisibleProperty, "PaymentOptionsVisible");
			outcomeCard.Padding = new Thickness(0, 0, 0, 0);

			var outcomeGrid = new Grid();
			outcomeGrid.RowDefinitions = AutoRows(3);
			outcomeGrid.ColumnDefinitions = StarColumns();

			var outcomeItem = new NameAndValueComponent();
			outcomeItem.SetValue(NameAndValueComponent.NameTextProperty, "Outcome");
			outcomeItem.Margin = new Thickness(20, 13);
			outcomeItem.SetBinding(NameAndValueComponent.ValueTextProperty, "NoticeOutcomeAmount");
			outcomeGrid.Children.Add(outcomeItem, 0, 0);

			var refundLabel = new Label
			{
				Text = "Your refund has been issued to your nominated bank account."
			};
			refundLabel.SetDynamicResource(Label.FontSizeProperty, "Caption");
			refundLabel.Margin = new Thickness(20, -13, 20, 15);
			refundLabel.SetBinding(VisualElement.IsVisibleProperty, "RefundTextVisible");
			outcomeGrid.Children.Add(refundLabel, 0, 1);

			outcomeCard.Body.Add(outcomeGrid);
			returnFinalisedLayout.Children.Add(outcomeCard);

			var noticeHeading = new CustomLabel
			{
				Text = "Notice of Assessment",
				Style = cardGroupHeadingStyle
			};
			returnFinalisedLayout.Children.Add(noticeHeading);

			var noticeCard = new CardViewComponent
			{
				StyleClass = new List<string> { "SecondaryCardView", "SecondaryButton" }
			};
			noticeCard.BodyStyle = cardBodyStyle;
			noticeCard.SetBinding(CardViewComponent.HasShadowProperty, "PaymentOptionsVisible");
			noticeCard.SetValue(CardViewComponent.ButtonTextProperty, "View notice of assessment");
			noticeCard.SetBinding(CardViewComponent.ButtonIsVisibleProperty, "PaymentOptionsVisible");
			noticeCard.SetBinding(CardViewComponent.ButtonCommandProperty, "ViewNoticeOfAssessmentCommand");
			noticeCard.Padding = new Thickness(0, 0, 0, 10);

			var issueDateItem = new NameAndValueComponent();
			issueDateItem.SetValue(NameAndValueComponent.NameTextProperty, "Issue date");
			issueDateItem.Margin = new Thickness(20, 15);
			issueDateItem.SetBinding(NameAndValueComponent.ValueTextProperty, "IssueDateText");
			noticeCard.Body.Add(issueDateItem);
			returnFinalisedLayout.Children.Add(noticeCard);

			var buttonsLayout = new StackLayout
			{
				Padding = new Thickness(0, 25, 0, 0),
				Margin = new Thickness(0),
				VerticalOptions = LayoutOptions.EndAndExpand,
				Spacing = 15
			};

			var viewNoticeButton = new ButtonComponent();
			viewNoticeButton.SetValue(ButtonComponent.TextProperty, "View notice of assessment");
			viewNoticeButton.Style = (Style)FindStaticResource("PrimaryButtonComponentStyle");
			viewNoticeButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("PaymentOptionsVisible", converter: notConverter));
			viewNoticeButton.SetBinding(ButtonComponent.CommandProperty, "ViewNoticeOfAssessmentCommand");
			buttonsLayout.Children.Add(viewNoticeButton);

			var viewTaxReturnButton = new ButtonComponent();
			viewTaxReturnButton.SetValue(ButtonComponent.TextProperty, "View tax return");
			viewTaxReturnButton.SetValue(ButtonComponent.BottomTextProperty, "Opens via PRIBEZA Online");
			viewTaxReturnButton.SetValue(ButtonComponent.HelpTextProperty, "Opens via A T O Online");
			viewTaxReturnButton.Style = (Style)FindStaticResource("SecondaryButtonComponentStyle");
			viewTaxReturnButton.Margin = new Thickness(0, 0, 0, 0);
			viewTaxReturnButton.SetBinding(ButtonComponent.CommandProperty, "ViewTaxReturnCommand");
			buttonsLayout.Children.Add(viewTaxReturnButton);

			returnFinalisedLayout.Children.Add(buttonsLayout);
			body.Children.Add(returnFinalisedLayout);

			scrollView.SetValue(ScrollViewComponent.BodyContentProperty, body);
			refreshView.SetValue(RefreshViewComponent.BodyContentProperty, scrollView);
			Content = refreshView;

			ProcessingHeading = processingHeading;
			ReturnFinalisedLayout = returnFinalisedLayout;
			ViewTaxReturnButton = viewTaxReturnButton;

			var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			RegisterElementName(nameScope, "ProcessingHeading", processingHeading);
			RegisterElementName(nameScope, "ReturnFinalisedLayout", returnFinalisedLayout);
			RegisterElementName(nameScope, "ViewTaxReturnButton", viewTaxReturnButton);
		}

		/// <summary>
		/// Every key read in InitializeComponent is added here, so removing or renaming one breaks
		/// the matching indexer lookup and cast there.
		/// </summary>
		private static ResourceDictionary CreateResources()
		{
			var resources = new ResourceDictionary();

			resources.Add("NotConverter", new NotConverter());
			// True maps to the help string and false to an empty string, so the outcome card's
			// help text empties whenever PaymentOptionsVisible is false.
			resources.Add("ButtonHelpTextConverter", new BoolToValueConverter
			{
				TrueValue = "Opens via A T O Online",
				FalseValue = ""
			});
			resources.Add("CardViewMargin", new Thickness(0, 40, 0, 0));
			resources.Add("DetailsBackgroundColor", new Color(1, 1, 1, 1));

			resources.Add("HeaderImageStyle", new Style(typeof(SvgCachedImage))
			{
				Setters =
				{
					new Setter { Property = VisualElement.HeightRequestProperty, Value = 101d },
					new Setter { Property = VisualElement.WidthRequestProperty, Value = 101d },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand }
				}
			});

			resources.Add("CardBodyGridLayout", new Style(typeof(Grid))
			{
				Setters =
				{
					new Setter { Property = Grid.ColumnSpacingProperty, Value = 10d },
					new Setter { Property = View.MarginProperty, Value = new Thickness(20, 15) },
					new Setter { Property = Grid.RowSpacingProperty, Value = 14d }
				}
			});

			// Added without a key, so it acts as an implicit style for NameAndValueComponent
			// elements under this page.
			resources.Add(new Style(typeof(NameAndValueComponent))
			{
				Setters =
				{
					new Setter { Property = NameAndValueComponent.NameFontSizeProperty, Value = new DynamicResource("Caption") },
					new Setter { Property = NameAndValueComponent.NameTextColorProperty, Value = Color.FromHex("#666666") },
					new Setter { Property = NameAndValueComponent.ValueFontSizeProperty, Value = new DynamicResource("Small") },
					new Setter { Property = NameAndValueComponent.ValueTextColorProperty, Value = Color.FromHex("#333333") }
				}
			});

			resources.Add("HeadingTextLabelStyle", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#002341") },
					new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Title") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
				}
			});

			resources.Add("SubheadingTextLabelStyle", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") },
					new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Medium") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
					new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center }
				}
			});

			// Targets CustomLabel, which the footer labels use, while setting Label properties on
			// it.
			resources.Add("CardSectionFooterStyle", new Style(typeof(CustomLabel))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") },
					new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Caption") }
				}
			});

			// The cast to Thickness below resolves this once, while the style is built, to the
			// value for the running platform: top padding 30 on Android, 20 on iOS.
			var headingPadding = new OnPlatform<Thickness>();
			headingPadding.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = new Thickness(0, 30, 20, 0) });
			headingPadding.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new Thickness(0, 20, 20, 0) });

			resources.Add("CardGroupHeadingTextLabelStyle", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#002341") },
					new Setter { Property = Label.TextTransformProperty, Value = TextTransform.Uppercase },
					new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("SemiBold") },
					new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Caption") },
					new Setter { Property = Label.PaddingProperty, Value = (Thickness)headingPadding }
				}
			});

			resources.Add("CardBodyStyle", new Style(typeof(StackLayout))
			{
				Setters =
				{
					new Setter { Property = global::Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(0) },
					new Setter { Property = StackLayout.SpacingProperty, Value = 0d }
				}
			});

			return resources;
		}

		/// <summary>
		/// One star column, so each grid child placed in column 0 takes the full width.
		/// </summary>
		private static ColumnDefinitionCollection StarColumns()
		{
			return new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } };
		}

		/// <summary>
		/// Builds count Auto rows; AutoRows(7) gives rows 0 to 6 for the seven processing-grid
		/// children, and zero or a negative count gives an empty collection.
		/// </summary>
		private static RowDefinitionCollection AutoRows(int count)
		{
			var rows = new RowDefinitionCollection();
			for (var i = 0; i < count; i++)
			{
				rows.Add(new RowDefinition { Height = GridLength.Auto });
			}
			return rows;
		}

		/// <summary>
		/// Checks the page's dictionary first, then the application's, so a page entry overrides an
		/// application entry with the same key.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// A missing key yields null, and the (Style) cast in InitializeComponent then sets the
			// button's Style to null rather than throwing.
			return null;
		}

		private static void RegisterElementName(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			// Fills StyleId only when it is unset, so an id already given to the element is kept.
			if (element.StyleId == null)
			{
				element.StyleId = name;
			}
		}
	}
}
