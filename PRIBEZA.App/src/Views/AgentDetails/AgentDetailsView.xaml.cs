/*
 * Builds a scrolling page of agent communication preferences in code, with every label, list and
 * visibility flag bound to an AgentDetailsViewModel created in the constructor. The constructor
 * sets that view model as the binding context before it builds the layout, so every binding below
 * resolves against it. Loading is delegated: InitialiseDataAsync and InitialiseViewAsync pass
 * straight through to the view model, and DataStale and WillDisplayLoadingOverlay expose its state
 * to whatever drives IDataInitialisation. The two agent cards draw on the same ActivityStatements
 * collection, and each shows it under its own visibility flag.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.AgentDetails;
using PRIBEZA.App.Views.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.AgentDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [RemoteConfiguration(RemoteConfigurationFeature.AgentDetails)]
    public partial class AgentDetailsView : BaseContentPage<AgentDetailsViewModel>, IDataInitialisation
    {
        public static string PageTitle => "Agent details";

        public override string AnalyticsScreenName => "Agent Details";

        public override FeatureName AnalyticsFeatureName => FeatureName.AgentDetails;

        public AgentDetailsView()
        {
            // The binding context is assigned before Content is built so that each SetBinding call
            // in the layout resolves against this view model. AnalyticsContext is supplied by the
            // base page.
            BindingContext = ViewModel = new AgentDetailsViewModel(AnalyticsContext);
            Title = PageTitle;
            Content = new ScrollView { Content = CreateCommunicationPreferencesLayout() };
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Returns the view model's task unchanged. Callers that omit the arguments pass a null
        /// retry command and DataInitialisationOptions.None.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }

        public async Task InitialiseViewAsync()
        {
            // ConfigureAwait(false) lets the continuation run off the UI thread, and nothing after
            // the await touches the UI.
            await ViewModel.LoadAsync().ConfigureAwait(false);
        }

        protected View CreateCommunicationPreferencesLayout()
        {
            var firstDetailsList = new StackLayout();
            BindableLayout.SetItemTemplate(firstDetailsList, new DataTemplate(() => new LabelWithLineTemplate()));

            var secondDetailsList = new StackLayout();
            BindableLayout.SetItemTemplate(secondDetailsList, new DataTemplate(() => new LabelWithLineTemplate()));

            var firstTitle = new Label();
            firstTitle.SetBinding(Label.TextProperty, nameof(AgentDetailsViewModel.FirstAgentCommunicationPreferenceTitle));
            // The same title string also feeds AutomationProperties.Name, so screen readers
            // announce exactly what is shown on screen.
            firstTitle.SetBinding(AutomationProperties.NameProperty, nameof(AgentDetailsViewModel.FirstAgentCommunicationPreferenceTitle));

            var firstPreferences = new StackLayout();
            BindableLayout.SetItemTemplate(firstPreferences, new DataTemplate(() => new TitleValueTemplate()));
            firstPreferences.SetBinding(BindableLayout.ItemsSourceProperty, nameof(AgentDetailsViewModel.FirstCommunicationTypePreferences));

            var firstActivityStatements = new StackLayout();
            BindableLayout.SetItemTemplate(firstActivityStatements, new DataTemplate(() => new TitleValueDescriptionTemplate()));
            firstActivityStatements.SetBinding(BindableLayout.ItemsSourceProperty, nameof(AgentDetailsViewModel.ActivityStatements));
            // The second card binds this same ActivityStatements collection. Only the two separate
            // visibility flags decide which card shows the statements.
            firstActivityStatements.SetBinding(IsVisibleProperty, nameof(AgentDetailsViewModel.IsFirstAgentActivityStatementsVisible));

            var firstAgentCard = new StackLayout
            {
                Children = { firstTitle, firstPreferences, firstActivityStatements }
            };
            // Hiding the card hides its title, preferences and statements together, whatever their
            // own visibility bindings say.
            firstAgentCard.SetBinding(IsVisibleProperty, nameof(AgentDetailsViewModel.IsFirstAgentCommunicationPreferenceVisible));

            var secondTypeTitle = new Label();
            secondTypeTitle.SetBinding(Label.TextProperty, nameof(AgentDetailsViewModel.SecondAgentCommunicationPreferenceTypeTitle));
            secondTypeTitle.SetBinding(IsVisibleProperty, nameof(AgentDetailsViewModel.IsSecondAgentCommunicationPreferenceTitleVisible));

            var secondTitle = new Label();
            secondTitle.SetBinding(Label.TextProperty, nameof(AgentDetailsViewModel.SecondAgentCommunicationPreferenceTitle));
            secondTitle.SetBinding(AutomationProperties.NameProperty, nameof(AgentDetailsViewModel.SecondAgentCommunicationPreferenceTitle));

            var secondPreferences = new StackLayout();
            BindableLayout.SetItemTemplate(secondPreferences, new DataTemplate(() => new TitleValueTemplate()));
            secondPreferences.SetBinding(BindableLayout.ItemsSourceProperty, nameof(AgentDetailsViewModel.SecondCommunicationTypePreferences));

            // While DisplaySecondAgentCommunicationPreferenceCardTitleOnly is true, this trigger
            // sets IsVisible to false on secondPreferences, leaving the card with only its titles.
            // secondPreferences has no IsVisible binding, so when the flag turns false the setter
            // is undone and the list returns to its default visibility.
            var titleOnlyTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding(nameof(AgentDetailsViewModel.DisplaySecondAgentCommunicationPreferenceCardTitleOnly)),
                Value = true
            };
            titleOnlyTrigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
            secondPreferences.Triggers.Add(titleOnlyTrigger);

            var secondActivityStatements = new StackLayout();
            BindableLayout.SetItemTemplate(secondActivityStatements, new DataTemplate(() => new TitleValueDescriptionTemplate()));
            secondActivityStatements.SetBinding(BindableLayout.ItemsSourceProperty, nameof(AgentDetailsViewModel.ActivityStatements));
            secondActivityStatements.SetBinding(IsVisibleProperty, nameof(AgentDetailsViewModel.IsSecondAgentActivityStatementsVisible));

            var secondAgentCard = new StackLayout
            {
                Children = { secondTypeTitle, secondTitle, secondPreferences, secondActivityStatements }
            };
            secondAgentCard.SetBinding(IsVisibleProperty, nameof(AgentDetailsViewModel.IsSecondAgentCommunicationPreferenceVisible));

            var viewFullListMessage = new StackLayout();
            viewFullListMessage.SetBinding(IsVisibleProperty, nameof(AgentDetailsViewModel.IsViewFullListMessageVisible));

            // CreateViewFullListLink binds the link's IsVisible to IsCommunicationSegmentSelected,
            // so this link shows only while that flag is true.
            var communicationLink = CreateViewFullListLink();
            var otherLink = CreateViewFullListLink();
            // This SetBinding replaces the binding that CreateViewFullListLink already put on
            // IsVisible, inverting it through NotConverter. With the flag true, communicationLink
            // shows and otherLink hides; with it false, the reverse. Only one of the two links is
            // visible at a time.
            otherLink.SetBinding(IsVisibleProperty, nameof(AgentDetailsViewModel.IsCommunicationSegmentSelected), converter: new NotConverter());

            return new StackLayout
            {
                Children =
                {
                    firstDetailsList,
                    secondDetailsList,
                    firstAgentCard,
                    secondAgentCard,
                    viewFullListMessage,
                    communicationLink,
                    otherLink
                }
            };
        }

        /// <summary>
        /// Each call builds a new label and gesture recognizer, because a view can belong to only
        /// one parent. The tap's command binding resolves through the binding context the
        /// recognizer inherits from the label, which reaches up to the page's view model.
        /// </summary>
        private static View CreateViewFullListLink()
        {
            var link = new Label { Text = "View the full list in Online services" };
            link.SetBinding(IsVisibleProperty, nameof(AgentDetailsViewModel.IsCommunicationSegmentSelected));

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(AgentDetailsViewModel.ViewFullListATOOCommand));
            link.GestureRecognizers.Add(tap);

            return link;
        }
    }
}
