using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using Xunit;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// Settings are kept through the preferences service, so what the app records survives a restart.
    /// </summary>
    [Collection("Services")]
    public class SettingsTests
    {
        private readonly Dictionary<string, string> _preferencesFile = new Dictionary<string, string>();

        public SettingsTests() => Restart();

        private void Restart() => ServiceContainer.RegisterSingleton<IAppPreferencesService>(new PreferencesFileDouble(_preferencesFile));

        [Fact]
        public void ValuesSetBeforeARestart_AreReadAfterIt()
        {
            Assert.Null(Settings.IsFirstLoad);
            Assert.Null(Settings.LastDisplayedOnboardingScreen);

            Settings.IsFirstLoad = false;
            Settings.SelectedFinancialYear = 2021;
            Settings.LastDisplayedOnboardingScreen = OnboardingScreens.July2021;
            Settings.LastOptionalUpdateVersionSeen = new Version(1, 2, 3, 4);
            Settings.DisplayNonDeductibleExpensesMessage = false;

            Restart();

            Assert.False(Settings.IsFirstLoad);
            Assert.Equal(2021, Settings.SelectedFinancialYear);
            Assert.Equal(OnboardingScreens.July2021, Settings.LastDisplayedOnboardingScreen);
            Assert.Equal(new Version(1, 2, 3, 4), Settings.LastOptionalUpdateVersionSeen);
            Assert.False(Settings.DisplayNonDeductibleExpensesMessage);
        }

        [Fact]
        public void MessagesShownOnce_AreRememberedPerDataItemAcrossARestart()
        {
            new MessageDisplayHistoryItem("MSG0004", "2024-vehicle-a").Add();
            new MessageDisplayHistoryItem("MSG0004", "2025-vehicle-a").Add();

            Restart();

            var history = Settings.MessageDisplayHistory;
            Assert.Equal(2, history.Count);
            Assert.Contains(history, x => x.MessageId == "MSG0004" && x.UniqueDataId == "2024-vehicle-a");
            Assert.DoesNotContain(history, x => x.UniqueDataId == "2024-vehicle-b");
        }

        [Fact]
        public void TaxTimeHistory_ChangedAndAssignedBack_IsKeptPerFinancialYear()
        {
            var history = Settings.DoNotShowTTLCNLAAgainHistory;
            history.Update("2023-24", true);
            Settings.DoNotShowTTLCNLAAgainHistory = history;

            Restart();

            Assert.True(Settings.DoNotShowTTLCNLAAgainHistory["2023-24"]);
            Assert.False(Settings.DoNotShowTTLCNLAAgainHistory.ContainsKey("2024-25"));
        }
    }
}
