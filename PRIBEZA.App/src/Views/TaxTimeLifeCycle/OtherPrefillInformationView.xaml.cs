/*
 * Builds a pull-to-refresh, scrolling page in code that lists reported prefill information by
 * category, each shown as a heading and a framed list bound by path to the view model. The
 * constructor builds the layout, then sets a new view model as the binding context, and reads the
 * page title from it. Data initialisation and the staleness and overlay flags pass straight
 * through to that view model. When HasReportedInformation is false, every category section hides
 * and an inline alert shows in its place.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Components;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Models.TaxTimeLifecycle;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherPrefillInformationView : BaseContentPage<OtherPrefillInformationViewModel>, IDataInitialisation
    {
        /// <summary>
        /// These shared colours feed the styles and each section: DarkBlue for the accent bar,
        /// FrameBorder for the frame outline.
        /// </summary>
        private static readonly Color DarkBlue = Color.FromHex("#002341");
        private static readonly Color DarkGrey = Color.FromHex("#333333");
        private static readonly Color Teal = Color.FromHex("#0E8387");
        private static readonly Color FrameBorder = Color.FromHex("#BED2D4");

        public override string AnalyticsScreenName => "Tax Time Lifecycle Other Prefill Information";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;

        /// <summary>
        /// InitializeComponent sets this to the page itself and also registers it under the same
        /// name in the page's name scope.
        /// </summary>
        public OtherPrefillInformationView PageContainer;

        /// <summary>
        /// The prefill data the summary already holds is shown without fetching it again; what
        /// this page fetches goes back through dataChangedHandler.
        /// </summary>
        public OtherPrefillInformationView(int financialYear, List<IITRPrefillSummaryResponseModel.PrefillDataListViewModel> prefillData, Action<PrefillSummaryData> dataChangedHandler)
        {
            InitializeComponent();
            BindingContext = ViewModel = new OtherPrefillInformationViewModel(AnalyticsContext, financialYear, prefillData, dataChangedHandler);
            // Title reads ViewModel, so this line must follow the assignment above or it would
            // throw on null.
            Title = ViewModel.PageTitle;
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // Both arguments go through unchanged, and the returned bool comes only from the view
            // model.
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }

        /// <summary>
        /// Builds the page in code, and resources must be added before anything looks them up by
        /// key.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("PageContainer", this);
            if (StyleId == null)
            {
                StyleId = "PageContainer";
            }
            PageContainer = this;

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("NotEmptyConverter", new NotEmptyConverter());
            resources.Add("NotConverter", new NotConverter());
            resources.Add("MessageConverter", new MessageConverter());

            var heading3LabelStyle = new Style(typeof(Label));
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Title") });
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            heading3LabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap });
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = DarkBlue });
            resources.Add("Heading3LabelStyle", heading3LabelStyle);

            var heading4LabelStyle = new Style(typeof(Label));
            heading4LabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Small") });
            heading4LabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("SemiBold") });
            heading4LabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
            heading4LabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = DarkBlue });
            heading4LabelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 20, 0, 0) });
            resources.Add("Heading4LabelStyle", heading4LabelStyle);

            var moreDetailsSpanStyle = new Style(typeof(Span));
            moreDetailsSpanStyle.Setters.Add(new Setter { Property = Span.FontSizeProperty, Value = new DynamicResource("Caption") });
            moreDetailsSpanStyle.Setters.Add(new Setter { Property = Span.TextColorProperty, Value = DarkGrey });
            resources.Add("MoreDetailsSpanStyle", moreDetailsSpanStyle);

            var defaultLabelStyle = new Style(typeof(Label));
            defaultLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Medium") });
            defaultLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = DarkGrey });
            resources.Add(defaultLabelStyle);

            var needMoreInfoLabelStyle = new Style(typeof(Label));
            needMoreInfoLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Small") });
            needMoreInfoLabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            needMoreInfoLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            needMoreInfoLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = DarkBlue });
            resources.Add("NeedMoreInfoLabelStyle", needMoreInfoLabelStyle);

            var checkLabelStyle = new Style(typeof(Label));
            checkLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Small") });
            checkLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            checkLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Teal });
            checkLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            checkLabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            checkLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("CheckLabelStyle", checkLabelStyle);

            var defaultItemTemplate = new DataTemplate();
            var defaultItemLoader = new PrefillDefaultItemTemplateLoader();
            defaultItemLoader.parentValues = new object[] { defaultItemTemplate, resources, this };
            defaultItemLoader.root = this;
            ((IDataTemplate)defaultItemTemplate).LoadTemplate = defaultItemLoader.LoadDataTemplate;
            resources.Add("PrefillDefaultItemTemplate", defaultItemTemplate);

            var lastItemTemplate = new DataTemplate();
            var lastItemLoader = new PrefillLastItemTemplateLoader();
            lastItemLoader.parentValues = new object[] { lastItemTemplate, resources, this };
            lastItemLoader.root = this;
            ((IDataTemplate)lastItemTemplate).LoadTemplate = lastItemLoader.LoadDataTemplate;
            resources.Add("PrefillLastItemTemplate", lastItemTemplate);

            var templateSelector = new LastItemDataTemplateSelector<OtherPrefillInformationItem>();
            templateSelector.DefaultTemplate = (DataTemplate)resources["PrefillDefaultItemTemplate"];
            templateSelector.LastItemTemplate = (DataTemplate)resources["PrefillLastItemTemplate"];
            resources.Add("LastItemDataTemplateSelector", templateSelector);

            var refreshView = new RefreshViewComponent();
            refreshView.SetBinding(RefreshViewComponent.IsRefreshingProperty, new Binding("IsRefreshing"));
            refreshView.SetBinding(RefreshViewComponent.CommandProperty, new Binding("RefreshCommand"));

            var scrollView = new ScrollViewComponent();

            var mainLayout = new StackLayout
            {
                Spacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            mainLayout.Children.Add(new Label
            {
                Text = "Other reported information",
                Style = (Style)resources["Heading3LabelStyle"]
            });

            var introLayout = new StackLayout();
            introLayout.Children.Add(new Label
            {
                Text = "Information is reported by banks, health funds, government agencies and other organisations."
            });
            introLayout.Children.Add(new Label
            {
                Text = "Organisations that have reported to date are listed and will be pre-filled into your return. If anything is missing, make sure you have the details with you when you lodge."
            });
            mainLayout.Children.Add(introLayout);

            var reportedLayout = new StackLayout { Spacing = 10 };
            reportedLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasReportedInformation"));
            AddPrefillSection(reportedLayout, resources, "GOVERNMENT PAYMENTS", "GovernmentDataList");
            AddPrefillSection(reportedLayout, resources, "INTEREST", "InterestDataList");
            AddPrefillSection(reportedLayout, resources, "DIVIDENDS", "DividendsDataList");
            AddPrefillSection(reportedLayout, resources, "EMPLOYEE SHARE SCHEME", "EmployeeShareSchemeDataList");
            AddPrefillSection(reportedLayout, resources, "MANAGED FUND DISTRIBUTIONS", "ManagedFundDistributionDataList");
            AddPrefillSection(reportedLayout, resources, "HEALTH INSURANCE", "HealthInsuranceDataList");
            mainLayout.Children.Add(reportedLayout);

            var inlineAlert = new InlineAlertComponent();
            inlineAlert.SetBinding(InlineAlertComponent.MessageProperty,
                new Binding(".", converter: (IValueConverter)resources["MessageConverter"], source: MessageResources.MSG0203));
            inlineAlert.Margin = new Thickness(0, 20, 0, 0);
            inlineAlert.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("HasReportedInformation", converter: (IValueConverter)resources["NotConverter"]));
            mainLayout.Children.Add(inlineAlert);

            scrollView.SetValue(ScrollViewComponent.BodyContentProperty, mainLayout);
            refreshView.SetValue(RefreshViewComponent.BodyContentProperty, scrollView);
            Content = refreshView;
        }

        /// <summary>
        /// Each call adds two children to the container, a heading and then a frame, so the order
        /// of calls sets the order of categories on screen. For example, title "INTEREST" with
        /// listPath "InterestDataList" binds both children and the item list to that property of
        /// the binding context.
        /// </summary>
        private static void AddPrefillSection(StackLayout container, ResourceDictionary resources, string title, string listPath)
        {
            // The converter must already be in the resources, because a missing key throws here.
            var notEmptyConverter = (IValueConverter)resources["NotEmptyConverter"];

            var heading = new Label
            {
                Text = title,
                Style = (Style)resources["Heading4LabelStyle"]
            };
            // Each heading and its frame bind to the same list through NotEmptyConverter, so a
            // category with nothing reported disappears completely instead of showing an empty
            // box.
            heading.SetBinding(VisualElement.IsVisibleProperty, new Binding(listPath, converter: notEmptyConverter));
            container.Children.Add(heading);

            // Padding 0 and IsClippedToBounds keep the accent bar flush against the rounded 5-unit
            // corners.
            var frame = new Frame
            {
                BorderColor = FrameBorder,
                IsClippedToBounds = true,
                Padding = new Thickness(0),
                CornerRadius = 5f,
                HasShadow = false
            };
            // This binding mirrors the heading's binding, so heading and frame always show or hide
            // together.
            frame.SetBinding(VisualElement.IsVisibleProperty, new Binding(listPath, converter: notEmptyConverter));

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0
            };
            // The fixed 8-unit first column holds the coloured accent bar, and the star column
            // takes the remaining width for the entries.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The one Auto row sizes to the items column, which sets the height of the whole
            // frame.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var accentBar = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = DarkBlue
            };
            Grid.SetColumn(accentBar, 0);
            Grid.SetRow(accentBar, 0);
            // The accent bar spans two rows, but the grid defines only one Auto row, so in
            // practice the bar matches the height of the items column.
            Grid.SetRowSpan(accentBar, 2);
            grid.Children.Add(accentBar);

            var itemsLayout = new StackLayout();
            Grid.SetColumn(itemsLayout, 1);
            Grid.SetRow(itemsLayout, 0);
            // The same listPath drives the entries, so the rows and the visibility both follow one
            // list.
            itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(listPath));
            // Every section uses the one shared selector, which lets the last entry in each list
            // take PrefillLastItemTemplate.
            BindableLayout.SetItemTemplateSelector(itemsLayout, (DataTemplateSelector)resources["LastItemDataTemplateSelector"]);
            grid.Children.Add(itemsLayout);

            frame.Content = grid;
            // The frame goes in after its heading, keeping each category's title directly above
            // its box.
            container.Children.Add(frame);
        }
    }
}
