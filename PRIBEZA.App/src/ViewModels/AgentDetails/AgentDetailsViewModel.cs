using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.ViewModels.AgentDetails
{
    /// <summary>
    /// The user's tax agents (up to two are shown), the communications each agent receives for
    /// the user, and the activity statement accounts of an agent linked for them.
    /// </summary>
    public class AgentDetailsViewModel : BaseViewModel<AgentDetailsViewModel>
    {
        /// <summary>
        /// The client link type of a tax agent.
        /// </summary>
        private const string TaxAgentLinkTypeCode = "101";

        /// <summary>
        /// The account type of activity statements.
        /// </summary>
        private const string ActivityStatementAccountTypeCode = "6";

        private GetClientLinkListResponseModel.ClientLinkModel _firstAgent;
        private GetClientLinkListResponseModel.ClientLinkModel _secondAgent;
        private List<TitleValueItem<string>> _firstCommunicationTypePreferences = new List<TitleValueItem<string>>();
        private List<TitleValueItem<string>> _secondCommunicationTypePreferences = new List<TitleValueItem<string>>();
        private List<ActivityStatementItem> _activityStatements = new List<ActivityStatementItem>();

        public AgentDetailsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        public string FirstAgentCommunicationPreferenceTitle => AgentName(_firstAgent);

        public string SecondAgentCommunicationPreferenceTitle => AgentName(_secondAgent);

        public string SecondAgentCommunicationPreferenceTypeTitle => "Other agent";

        public List<TitleValueItem<string>> FirstCommunicationTypePreferences => _firstCommunicationTypePreferences;

        public List<TitleValueItem<string>> SecondCommunicationTypePreferences => _secondCommunicationTypePreferences;

        public List<ActivityStatementItem> ActivityStatements => _activityStatements;

        public bool IsFirstAgentCommunicationPreferenceVisible => _firstAgent != null;

        public bool IsSecondAgentCommunicationPreferenceVisible => _secondAgent != null;

        public bool IsSecondAgentCommunicationPreferenceTitleVisible => _secondAgent != null;

        public bool IsFirstAgentActivityStatementsVisible => IsActivityStatementAgent(_firstAgent);

        public bool IsSecondAgentActivityStatementsVisible => IsActivityStatementAgent(_secondAgent);

        /// <summary>
        /// A second agent who receives no communications shows only its name.
        /// </summary>
        public bool DisplaySecondAgentCommunicationPreferenceCardTitleOnly => !_secondCommunicationTypePreferences.Any();

        /// <summary>
        /// With no agent, the user is sent to the full list online.
        /// </summary>
        public bool IsViewFullListMessageVisible => _firstAgent == null;

        public bool IsCommunicationSegmentSelected => true;

        public IAsyncCommand ViewFullListATOOCommand => new AsyncCommand(async () =>
        {
            AnalyticsUtilities.SendExternalNavigationEvent(AnalyticsContext, "View Full List");
            await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.OnlineServices.Home);
        });

        public override Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            LoadServiceDataAsync(LoadAsync, retryCommand, options);

        /// <summary>
        /// Reads the agents linked to the user, the communications delegated to them, and the
        /// user's activity statement accounts.
        /// </summary>
        public async Task LoadAsync()
        {
            var client = Services.ServiceContainer.Resolve<IAgentDetailsServiceClient>();

            var linksResponse = await client.GetClientLinkList(TaxAgentLinkTypeCode);
            var serverTime = linksResponse.GetHeaderDateConvertedToCanberraTime();
            // "No links returned" (40120) is a user without an agent.
            var links = await linksResponse.DeserializeAndValidateResponseModel<GetClientLinkListResponseModel>(ValidationMode.IgnoreProcessMessages, new[] { "40120" });
            // A link is active up to and including its end date; one with no end date is open.
            var agents = (links.Response?.ClientLinks ?? new List<GetClientLinkListResponseModel.ClientLinkModel>())
                .Where(x => x.ClientLinkEndDate == null || x.ClientLinkEndDate >= serverTime.Date)
                .ToList();
            _firstAgent = agents.ElementAtOrDefault(0);
            _secondAgent = agents.ElementAtOrDefault(1);

            var preferencesResponse = await client.GetChannelPreferenceList();
            var preferences = (await preferencesResponse.DeserializeAndValidateResponseModel<GetChannelPreferenceListResponseModel>(ValidationMode.IgnoreProcessMessages)).Response?.ChannelPreferences
                ?? new List<GetChannelPreferenceListResponseModel.ChannelPreferenceModel>();
            _firstCommunicationTypePreferences = PreferencesOf(_firstAgent, preferences);
            _secondCommunicationTypePreferences = PreferencesOf(_secondAgent, preferences);

            var accountsResponse = await client.GetAccountSummaries();
            var accounts = (await accountsResponse.DeserializeAndValidateResponseModel<GetAccountListSummary3ResponseModel>(ValidationMode.IgnoreProcessMessages)).Response?.AccountSummaryDetails
                ?? new List<GetAccountListSummary3ResponseModel.AccountSummaryDetailModel>();
            _activityStatements = accounts
                .Where(x => x.ClientAccountTypeCode == ActivityStatementAccountTypeCode)
                .Select(x => new ActivityStatementItem { Title = x.UnstructuredFullName, Value = x.ClientAccountPublicID ?? x.ClientAccountID, Description = x.AccountingTreatmentTypeConcatenateName })
                .ToList();

            TriggerPropertyChanged(string.Empty);
        }

        private static string AgentName(GetClientLinkListResponseModel.ClientLinkModel agent)
        {
            return agent?.OrganisationFullName ?? agent?.UnstructuredFullName;
        }

        private bool IsActivityStatementAgent(GetClientLinkListResponseModel.ClientLinkModel agent)
        {
            return agent?.ClientAccountTypeCode == ActivityStatementAccountTypeCode && _activityStatements.Any();
        }

        /// <summary>
        /// The communications sent to the agent on the user's behalf: the preferences whose
        /// delegate is the agent's account.
        /// </summary>
        private static List<TitleValueItem<string>> PreferencesOf(GetClientLinkListResponseModel.ClientLinkModel agent,
            List<GetChannelPreferenceListResponseModel.ChannelPreferenceModel> preferences)
        {
            if (agent == null)
            {
                return new List<TitleValueItem<string>>();
            }

            return preferences
                .Where(x => x.DelegateClientAccountID == agent.LinkedEntityAccountID)
                .Select(x => new TitleValueItem<string> { Title = x.CommunicationTypeCode, Value = "Sent to your agent" })
                .ToList();
        }
    }
}
