/*
 * Holds the settings for a reusable "view more" page that shows a collection with a title, an
 * optional items header and an item template. The caller assigns every value; nothing here loads
 * data. Each property stores into its backing field through the base class's SetProperty, passing
 * its own name. The analytics and help names are kept alongside the displayed items.
 */
using PRIBEZA.App.Utilities;
using System.Collections;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Others
{
    public class ViewMoreCollectionItemsViewModel : BaseViewModel<ViewMoreCollectionItemsViewModel>
    {
        #region Private Fields

        private string _analyticsScreenName;
        /// <summary>
        /// FeatureName is a type used here by its given name; this field only stores and returns
        /// it.
        /// </summary>
        private FeatureName _analyticsFeatureName;
        private string _helpScreenName;
        private string _title;
        private string _groupName;
        private ControlTemplate _itemsHeaderTemplate;
        private IEnumerable _itemsSource;
        private DataTemplate _itemTemplate;

        #endregion Private Fields

        #region Public Properties

        public string AnalyticsScreenName
        {
            get => _analyticsScreenName;
            set => SetProperty(nameof(AnalyticsScreenName), ref _analyticsScreenName, value);
        }

        public FeatureName AnalyticsFeatureName
        {
            get => _analyticsFeatureName;
            set => SetProperty(nameof(AnalyticsFeatureName), ref _analyticsFeatureName, value);
        }

        public string HelpScreenName
        {
            get => _helpScreenName;
            set => SetProperty(nameof(HelpScreenName), ref _helpScreenName, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(nameof(Title), ref _title, value);
        }

        public string GroupName
        {
            get => _groupName;
            set => SetProperty(nameof(GroupName), ref _groupName, value);
        }

        /// <summary>
        /// A ControlTemplate, not a DataTemplate, so the header is laid out once for the whole
        /// collection, not once per item.
        /// </summary>
        public ControlTemplate ItemsHeaderTemplate
        {
            get { return _itemsHeaderTemplate; }
            set { SetProperty(nameof(ItemsHeaderTemplate), ref _itemsHeaderTemplate, value); }
        }

        /// <summary>
        /// Typed as the non-generic IEnumerable, so any collection can be assigned. Only the
        /// reference is stored, and later changes inside the collection do not pass through this
        /// setter.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set { SetProperty(nameof(ItemsSource), ref _itemsSource, value); }
        }

        /// <summary>
        /// Applied by the page to each element of ItemsSource.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return _itemTemplate; }
            set { SetProperty(nameof(ItemTemplate), ref _itemTemplate, value); }
        }
        #endregion Public Properties
    }
}
