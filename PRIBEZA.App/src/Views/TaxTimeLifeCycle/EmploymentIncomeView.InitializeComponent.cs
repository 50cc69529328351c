/*
 * Builds the employment income page in one of two ways. When a resource loader or XAML file
 * provider supplies its XAML, the page loads from that at runtime; otherwise it is built in code,
 * with resources first, then the layout that uses them, then names and fields.
 * DisplayEmploymentIncome drives visibility: true shows the payers list, separator and bottom
 * notice, and false shows only the alert through NotConverter.
 */
#pragma warning disable 1591

using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle {
    
    
    /// <summary>
    ///EmploymentIncomeView
    /// </summary>
    public partial class EmploymentIncomeView : global::PRIBEZA.App.Views.Common.BaseContentPage<global::PRIBEZA.App.ViewModels.TaxTimeLifeCycle.EmploymentIncomeViewModel>, global::PRIBEZA.App.Contracts.IDataInitialisation {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                var resourceLoader = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
                resourceLoader.AssemblyName = typeof(EmploymentIncomeView).GetTypeInfo().Assembly.GetName();
                resourceLoader.ResourcePath = "Views/TaxTimeLifeCycle/EmploymentIncomeView.xaml";
                resourceLoader.Instance = this;
                if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoader)) {
                    __InitComponentRuntime();
                    return;
                }
            }
            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType()) != null) {
                __InitComponentRuntime();
                return;
            }

            // Page resources
            var resources = new ResourceDictionary();
            Resources = resources;

            var backgroundColor = new Color(1d, 1d, 1d, 1d);
            var noticeBackgroundColor = new Color(0.9647058844566345d, 0.9803921580314636d, 0.9803921580314636d, 1.0d);
            var notConverter = new global::PRIBEZA.App.Converters.NotConverter();
            resources.Add("BackgroundColor", backgroundColor);
            resources.Add("NoticeBackgroundColor", noticeBackgroundColor);
            resources.Add("NotConverter", notConverter);

            var boolToValueConverter = new global::PRIBEZA.App.Converters.BoolToValueConverter();
            boolToValueConverter.TrueValue = noticeBackgroundColor;
            boolToValueConverter.FalseValue = backgroundColor;
            resources.Add("BoolToValueConverterRefreshViewBottomColor", boolToValueConverter);

            var heading3LabelStyle = new Style(typeof(Label));
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Title") });
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            heading3LabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap });
            heading3LabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#002341") });
            resources.Add("Heading3LabelStyle", heading3LabelStyle);

            var heading4LabelStyle = new Style(typeof(Label));
            heading4LabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Small") });
            heading4LabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("SemiBold") });
            heading4LabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
            heading4LabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") });
            resources.Add("Heading4LabelStyle", heading4LabelStyle);

            var readinessLabelStyle = new Style(typeof(Label));
            readinessLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Caption") });
            readinessLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start });
            readinessLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") });
            resources.Add("ReadinessLabelStyle", readinessLabelStyle);

            var moreDetailsSpanStyle = new Style(typeof(Span));
            moreDetailsSpanStyle.Setters.Add(new Setter { Property = Span.FontSizeProperty, Value = new DynamicResource("Caption") });
            moreDetailsSpanStyle.Setters.Add(new Setter { Property = Span.TextColorProperty, Value = Color.FromHex("#333333") });
            resources.Add("MoreDetailsSpanStyle", moreDetailsSpanStyle);

            var implicitLabelStyle = new Style(typeof(Label));
            implicitLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Medium") });
            implicitLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#333333") });
            resources.Add(implicitLabelStyle);

            var needMoreInfoLabelStyle = new Style(typeof(Label));
            needMoreInfoLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Small") });
            needMoreInfoLabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            needMoreInfoLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            needMoreInfoLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#002341") });
            resources.Add("NeedMoreInfoLabelStyle", needMoreInfoLabelStyle);

            var checkLabelStyle = new Style(typeof(Label));
            checkLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new DynamicResource("Small") });
            checkLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            checkLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromHex("#0E8387") });
            checkLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            checkLabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            checkLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            resources.Add("CheckLabelStyle", checkLabelStyle);

            var separatorLineStyle = new Style(typeof(global::PRIBEZA.App.Components.SeparatorLineComponent));
            separatorLineStyle.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = Color.FromHex("#BED2D4") });
            resources.Add("SeparatorLineStyle", separatorLineStyle);

            var lastItemTemplate = new DataTemplate();
            var lastItemTemplateLoader = new LastItemTemplateLoader();
            lastItemTemplateLoader.parentValues = new object[] { lastItemTemplate, resources, this };
            lastItemTemplateLoader.root = this;
            ((IDataTemplate)lastItemTemplate).LoadTemplate = lastItemTemplateLoader.LoadDataTemplate;
            resources.Add("EmploymentLastItemTemplate", lastItemTemplate);

            var defaultItemTemplate = new DataTemplate();
            var defaultItemTemplateLoader = new DefaultItemTemplateLoader();
            defaultItemTemplateLoader.parentValues = new object[] { defaultItemTemplate, resources, this };
            defaultItemTemplateLoader.root = this;
            ((IDataTemplate)defaultItemTemplate).LoadTemplate = defaultItemTemplateLoader.LoadDataTemplate;
            resources.Add("EmploymentDefaultDataItemTemplate", defaultItemTemplate);

            var lastItemDataTemplateSelector = new global::PRIBEZA.App.Views.Common.LastItemDataTemplateSelector<global::PRIBEZA.App.ViewModels.TaxTimeLifeCycle.EmploymentIncomeItem>();
            lastItemDataTemplateSelector.DefaultTemplate = defaultItemTemplate;
            lastItemDataTemplateSelector.LastItemTemplate = lastItemTemplate;
            resources.Add("LastItemDataTemplateSelector", lastItemDataTemplateSelector);

            // Refresh view
            var refreshView = new global::PRIBEZA.App.Components.RefreshViewComponent();
            refreshView.SetBinding(global::PRIBEZA.App.Components.RefreshViewComponent.IsRefreshingProperty, "IsRefreshing");
            refreshView.SetBinding(global::PRIBEZA.App.Components.RefreshViewComponent.CommandProperty, "RefreshCommand");
            refreshView.TopBackgroundColor = backgroundColor;
            refreshView.SetBinding(global::PRIBEZA.App.Components.RefreshViewComponent.BottomBackgroundColorProperty, "DisplayEmploymentIncome", converter: boolToValueConverter);

            var scrollView = new global::PRIBEZA.App.Components.ScrollViewComponent();

            var contentLayout = new StackLayout();
            AutomationProperties.SetIsInAccessibleTree(contentLayout, false);
            contentLayout.Spacing = 0d;

            // Top layout
            var topLayout = new StackLayout();
            topLayout.BackgroundColor = backgroundColor;
            topLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            topLayout.Padding = new Thickness(0d, 0d, 0d, 20d);
            topLayout.Spacing = 10d;

            var headingLabel = new Label();
            headingLabel.Text = "Employment & superannuation";
            headingLabel.Style = heading3LabelStyle;
            topLayout.Children.Add(headingLabel);

            var introLayout = new StackLayout();
            introLayout.Padding = new Thickness(0d, 0d, 0d, 20d);
            introLayout.Spacing = 15d;
            introLayout.Children.Add(new Label { Text = "Payers marked as 'Ready' mean the information they've reported is complete and pre-filled into your return." });
            introLayout.Children.Add(new Label { Text = "If the information is not ready by late July, you can contact your payer." });
            topLayout.Children.Add(introLayout);

            var myPayersLabel = new Label();
            myPayersLabel.Text = "MY PAYERS";
            myPayersLabel.Style = heading4LabelStyle;
            myPayersLabel.SetBinding(VisualElement.IsVisibleProperty, "DisplayEmploymentIncome");
            topLayout.Children.Add(myPayersLabel);

            var payersFrame = new Frame();
            payersFrame.BorderColor = Color.FromHex("#BED2D4");
            payersFrame.SetBinding(VisualElement.IsVisibleProperty, "DisplayEmploymentIncome");
            payersFrame.IsClippedToBounds = true;
            payersFrame.Padding = new Thickness(0d);
            payersFrame.CornerRadius = 5f;
            payersFrame.HasShadow = false;
            AutomationProperties.SetIsInAccessibleTree(payersFrame, false);

            var payersLayout = new StackLayout();
            payersLayout.Spacing = 0d;
            AutomationProperties.SetIsInAccessibleTree(payersLayout, false);
            payersLayout.SetBinding(BindableLayout.ItemsSourceProperty, "PayrollSummariesDataList");
            BindableLayout.SetItemTemplateSelector(payersLayout, lastItemDataTemplateSelector);
            payersFrame.Content = payersLayout;
            topLayout.Children.Add(payersFrame);

            var noEmploymentAlert = new global::PRIBEZA.App.Components.InlineAlertComponent();
            noEmploymentAlert.SetBinding(global::PRIBEZA.App.Components.InlineAlertComponent.MessageProperty, "AlertNoEmploymentDataMessage");
            noEmploymentAlert.SetBinding(VisualElement.IsVisibleProperty, "DisplayEmploymentIncome", converter: notConverter);
            topLayout.Children.Add(noEmploymentAlert);

            contentLayout.Children.Add(topLayout);

            // Separator
            var separatorLine = new global::PRIBEZA.App.Components.SeparatorLineComponent();
            separatorLine.SetBinding(global::PRIBEZA.App.Components.SeparatorLineComponent.PagePaddingProperty, new Binding("PagePadding", BindingMode.TwoWay, source: this));
            separatorLine.SetBinding(global::PRIBEZA.App.Components.SeparatorLineComponent.HasSafeAreaProperty, new Binding("HasSafeArea", BindingMode.TwoWay, source: this));
            separatorLine.Style = separatorLineStyle;
            separatorLine.SetBinding(VisualElement.IsVisibleProperty, "DisplayEmploymentIncome");
            contentLayout.Children.Add(separatorLine);

            // Bottom layout
            var bottomLayout = new StackLayout();
            AutomationProperties.SetIsInAccessibleTree(bottomLayout, false);
            bottomLayout.BackgroundColor = noticeBackgroundColor;
            bottomLayout.SetBinding(VisualElement.IsVisibleProperty, "DisplayEmploymentIncome");
            bottomLayout.Margin = new Thickness(0d);
            bottomLayout.Spacing = 5d;

            var noticeLayout = new StackLayout();
            noticeLayout.Orientation = StackOrientation.Vertical;
            noticeLayout.Margin = new Thickness(0d, 20d, 0d, 0d);
            AutomationProperties.SetIsInAccessibleTree(noticeLayout, false);

            var noticeRowLayout = new StackLayout();
            noticeRowLayout.Orientation = StackOrientation.Horizontal;

            var importantImage = new global::FFImageLoading.Svg.Forms.SvgCachedImage();
            importantImage.VerticalOptions = LayoutOptions.Start;
            importantImage.Margin = new Thickness(0d, 2d, 0d, 0d);
            importantImage.HeightRequest = 23d;
            importantImage.WidthRequest = 23d;
            importantImage.Source = (string)global::Xamarin.Forms.Application.Current.Resources["ImportantBlackImage"];
            noticeRowLayout.Children.Add(importantImage);

            var noticeTextLayout = new StackLayout();
            noticeTextLayout.Spacing = 0d;
            AutomationProperties.SetIsInAccessibleTree(noticeTextLayout, false);

            var viewIncomeStatementsLabel = new Label();
            viewIncomeStatementsLabel.Text = "View income statement details";
            viewIncomeStatementsLabel.Style = needMoreInfoLabelStyle;
            viewIncomeStatementsLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            noticeTextLayout.Children.Add(viewIncomeStatementsLabel);

            var viewIncomeStatementsDescriptionLabel = new global::PRIBEZA.App.Controls.CustomLabel();
            viewIncomeStatementsDescriptionLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            viewIncomeStatementsDescriptionLabel.Effects.Add(new global::PRIBEZA.App.Effects.AccessibilityTappableEffect());

            var formattedText = new FormattedString();
            var visitSpan = new Span();
            visitSpan.Text = "To see more details, visit ";
            visitSpan.Style = moreDetailsSpanStyle;
            formattedText.Spans.Add(visitSpan);
            var incomeStatementsSpan = new Span();
            incomeStatementsSpan.Text = "Income statements";
            incomeStatementsSpan.Style = moreDetailsSpanStyle;
            incomeStatementsSpan.TextDecorations = TextDecorations.Underline;
            formattedText.Spans.Add(incomeStatementsSpan);
            var periodSpan = new Span();
            periodSpan.Text = ".";
            formattedText.Spans.Add(periodSpan);
            viewIncomeStatementsDescriptionLabel.FormattedText = formattedText;

            var incomeStatementsTap = new TapGestureRecognizer();
            incomeStatementsTap.SetBinding(TapGestureRecognizer.CommandProperty, "IncomeStatementsCommand");
            viewIncomeStatementsDescriptionLabel.GestureRecognizers.Add(incomeStatementsTap);
            noticeTextLayout.Children.Add(viewIncomeStatementsDescriptionLabel);

            noticeRowLayout.Children.Add(noticeTextLayout);
            noticeLayout.Children.Add(noticeRowLayout);
            bottomLayout.Children.Add(noticeLayout);
            contentLayout.Children.Add(bottomLayout);

            scrollView.SetValue(global::PRIBEZA.App.Components.ScrollViewComponent.BodyContentProperty, contentLayout);
            refreshView.SetValue(global::PRIBEZA.App.Components.RefreshViewComponent.BodyContentProperty, scrollView);

            // Names
            INameScope nameScope = NameScope.GetNameScope(this);
            if (nameScope == null) {
                nameScope = new NameScope();
            }
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("PageContainer", this);
            if (StyleId == null) {
                StyleId = "PageContainer";
            }
            nameScope.RegisterName("TopLayout", topLayout);
            if (topLayout.StyleId == null) {
                topLayout.StyleId = "TopLayout";
            }
            nameScope.RegisterName("BottomLayout", bottomLayout);
            if (bottomLayout.StyleId == null) {
                bottomLayout.StyleId = "BottomLayout";
            }
            nameScope.RegisterName("ViewIncomeStatementsLabel", viewIncomeStatementsLabel);
            if (viewIncomeStatementsLabel.StyleId == null) {
                viewIncomeStatementsLabel.StyleId = "ViewIncomeStatementsLabel";
            }
            nameScope.RegisterName("ViewIncomeStatementsDescriptionLabel", viewIncomeStatementsDescriptionLabel);
            if (viewIncomeStatementsDescriptionLabel.StyleId == null) {
                viewIncomeStatementsDescriptionLabel.StyleId = "ViewIncomeStatementsDescriptionLabel";
            }
            PageContainer = this;
            TopLayout = topLayout;
            BottomLayout = bottomLayout;
            ViewIncomeStatementsLabel = viewIncomeStatementsLabel;
            ViewIncomeStatementsDescriptionLabel = viewIncomeStatementsDescriptionLabel;

            Content = refreshView;
        }

        /// <summary>
        /// Loads the page from its XAML when a XAML provider supplies one.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(EmploymentIncomeView));
        }

        /// <summary>
        /// Set near the end of the in-code build; the runtime XAML path returns before those
        /// assignments.
        /// </summary>
        public EmploymentIncomeView PageContainer;

        public StackLayout TopLayout;

        public StackLayout BottomLayout;

        public Label ViewIncomeStatementsLabel;

        public global::PRIBEZA.App.Controls.CustomLabel ViewIncomeStatementsDescriptionLabel;

        /// <summary>
        /// Builds the last payer's row, which has no separator below it.
        /// </summary>
        private sealed class LastItemTemplateLoader {
            public object[] parentValues;

            public EmploymentIncomeView root;

            public object LoadDataTemplate() {
                // Asks the page for a template on each load and returns that template's content.
                return root.CreateIncomeStatementTemplate().CreateContent();
            }
        }

        /// <summary>
        /// Builds a payer's row with a separator below it.
        /// </summary>
        private sealed class DefaultItemTemplateLoader {
            public object[] parentValues;

            public EmploymentIncomeView root;

            public object LoadDataTemplate() {
                return root.LoadTransactionItemTemplate();
            }
        }
    }
}

#pragma warning restore 1591
