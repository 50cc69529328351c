/*
 * Shows only the first SampleSize items of a bound collection and offers a command that opens the
 * whole collection in a modal view. When ItemsSource or SampleSize changes, SampleChanged raises
 * change notifications for the derived SampledItemsSource and HasMoreItems, so anything bound to
 * them reads fresh values. ViewMoreCommand is built in the constructor and, when run, copies the
 * component's current bindable property values into a new view model for the modal page.
 * Navigation errors are logged, not rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Components.Base;
using PRIBEZA.App.ViewModels.Others;
using PRIBEZA.App.Views.Others;

namespace PRIBEZA.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SampledCollectionViewComponent : BaseComponent
    {
        public const int DEFAULT_SAMPLE_SIZE = 10;
        public const string DEFAULT_VIEW_MORE_TITLE = "View more...";
        public const string DEFAULT_GROUP_NAME = "<GROUP_NAME>";
        public const string DEFAULT_TITLE = "<TITLE>";

        /// <summary>
        /// One-way; SampleChanged runs after each change of value so the derived sample and
        /// more-items flag follow the new source.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SampledCollectionViewComponent), default(IEnumerable),
                                    BindingMode.OneWay, null, SampleChanged, null, null);
        public static readonly BindableProperty ItemsHeaderTemplateProperty =
            BindableProperty.Create(nameof(ItemsHeaderTemplate), typeof(ControlTemplate), typeof(SampledCollectionViewComponent), default(ControlTemplate));
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SampledCollectionViewComponent), default(DataTemplate));
        /// <summary>
        /// Shares SampleChanged with ItemsSource, so changing the size alone also refreshes the
        /// sample; it starts at DEFAULT_SAMPLE_SIZE.
        /// </summary>
        public static BindableProperty SampleSizeProperty =
            BindableProperty.Create(nameof(SampleSize), typeof(int), typeof(SampledCollectionViewComponent), DEFAULT_SAMPLE_SIZE,
                                    BindingMode.OneWay, null, SampleChanged, null, null);
        public static BindableProperty ViewMoreTitleProperty =
            BindableProperty.Create(nameof(ViewMoreTitle), typeof(string), typeof(SampledCollectionViewComponent), DEFAULT_VIEW_MORE_TITLE);
        public static BindableProperty GroupNameProperty =
            BindableProperty.Create(nameof(GroupName), typeof(string), typeof(SampledCollectionViewComponent), DEFAULT_GROUP_NAME);
        /// <summary>
        /// The analytics and help values are not used here; they are only passed through to the
        /// modal view model.
        /// </summary>
        public static BindableProperty AnalyticsScreenNameProperty =
            BindableProperty.Create(nameof(AnalyticsScreenName), typeof(string), typeof(SampledCollectionViewComponent), string.Empty);
        public static BindableProperty AnalyticsFeatureNameProperty =
            BindableProperty.Create(nameof(AnalyticsFeatureName), typeof(FeatureName), typeof(SampledCollectionViewComponent), FeatureName.Default);
        public static BindableProperty HelpScreenNameProperty =
            BindableProperty.Create(nameof(HelpScreenName), typeof(string), typeof(SampledCollectionViewComponent), string.Empty);
        public static BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SampledCollectionViewComponent), DEFAULT_TITLE);

        public SampledCollectionViewComponent()
        {
            // ViewMoreCommand is get-only and raises no change notification, so it is assigned
            // before InitializeComponent to exist before any binding set up there reads it.
            ViewMoreCommand = MakeViewMoreCommand();

            InitializeComponent();
        }

        public ICommand ViewMoreCommand { get; }
        /// <summary>
        /// Only a source that is an IEnumerable&lt;object&gt; is sampled; a non-generic collection
        /// or one of value types gives null. Take is deferred, so each enumeration re-reads the
        /// source; with 25 items and SampleSize 10 it yields the first 10, and a size of zero or
        /// less yields nothing.
        /// </summary>
        public IEnumerable SampledItemsSource => (ItemsSource as IEnumerable<object>)?.Take(SampleSize);
        /// <summary>
        /// Both sequences are counted in full on each read. A null on either side makes the lifted
        /// comparison false. With 25 items and size 10, 25 &gt; 10 is true; with 8 items, 8 &gt; 8
        /// is false.
        /// </summary>
        public bool HasMoreItems => (ItemsSource as IEnumerable<object>)?.Count() > (SampledItemsSource as IEnumerable<object>)?.Count();

        #region Properties

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ControlTemplate ItemsHeaderTemplate
        {
            get { return (ControlTemplate)GetValue(ItemsHeaderTemplateProperty); }
            set { SetValue(ItemsHeaderTemplateProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int SampleSize
        {
            get { return (int)GetValue(SampleSizeProperty); }
            set { SetValue(SampleSizeProperty, value); }
        }

        public string ViewMoreTitle
        {
            get { return (string)GetValue(ViewMoreTitleProperty); }
            set { SetValue(ViewMoreTitleProperty, value); }
        }

        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        public string AnalyticsScreenName
        {
            get { return (string)GetValue(AnalyticsScreenNameProperty); }
            set { SetValue(AnalyticsScreenNameProperty, value); }
        }

        public FeatureName AnalyticsFeatureName
        {
            get { return (FeatureName)GetValue(AnalyticsFeatureNameProperty); }
            set { SetValue(AnalyticsFeatureNameProperty, value); }
        }

        public string HelpScreenName
        {
            get { return (string)GetValue(HelpScreenNameProperty); }
            set { SetValue(HelpScreenNameProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The lambda reads the properties when the command runs, not when it is created, so the
        /// modal gets the values current at that moment, including the full ItemsSource rather than
        /// the sample.
        /// </summary>
        private ICommand MakeViewMoreCommand()
        {
            return new Command(async () =>
            {
                try
                {
                    await AppNavigation.PushModal(new ViewMoreCollectionItemsView(new ViewMoreCollectionItemsViewModel
                    {
                        AnalyticsScreenName = AnalyticsScreenName,
                        AnalyticsFeatureName = AnalyticsFeatureName,
                        HelpScreenName = HelpScreenName,
                        Title = Title,
                        GroupName = GroupName,
                        ItemsHeaderTemplate = ItemsHeaderTemplate,
                        ItemsSource = ItemsSource,
                        ItemTemplate = ItemTemplate
                    }), true);
                }
                catch (Exception ex)
                {
                    // Errors from building or pushing the modal stop here, so running the command
                    // never raises them to its caller.
                    ServiceUtilities.Logging.LogError(ex, false);
                }
            });
        }

        /// <summary>
        /// oldValue and newValue are ignored because both derived properties are recomputed from
        /// the current ItemsSource and SampleSize; the as cast turns any other bindable into a
        /// no-op.
        /// </summary>
        private static void SampleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var container = bindable as SampledCollectionViewComponent;
            container?.OnPropertyChanged(nameof(SampledItemsSource));
            container?.OnPropertyChanged(nameof(HasMoreItems));
        }

        #endregion
    }
}
