/*
 * Drives the shared running app through text-screen commands to reach the tools under More, and
 * checks what each screen shows. Most tests begin with ReturnToDashboard, because an earlier test
 * may have left the app on any screen. Line turns a label into the line number that type and pick
 * commands need. SetRemoteValue changes a remote setting on the UI thread, and the test using it
 * restores the value in a finally block.
 */
using System.Collections.Generic;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Tests.App.SignedIn;
using PRIBEZA.App.Tests.App.Start;
using Xunit;

namespace PRIBEZA.App.Tests.App.Tools
{
    /// <summary>
    /// The tools reached from More: tax rates and the business performance check signed out; tools
    /// and calculators (ABN lookup against the stand-in register, tax withheld, tax return tools)
    /// signed in.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ToolsJobTests
    {
        private readonly AppFixture _app;

        public ToolsJobTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Initialise runs on the device's UI thread and is given a dictionary holding just this
        /// one key and value.
        /// </summary>
        private void SetRemoteValue(string key, string value)
            => _app.Device.UiThread.Invoke(() => ServiceContainer.Resolve<IRemoteConfigurationService>().Initialise(new Dictionary<string, object> { { key, value } }));

        [Fact]
        public void TaxRates_ShowResidentsForeignResidentsAndWorkingHolidayMakers()
        {
            _app.ReturnToDashboard();
            _app.Tap("[ More ]");
            Assert.StartsWith("== Tax rates ==", _app.Tap("Tax rates"));

            var residents = _app.Tap("Residents");
            Assert.StartsWith("== Residents ==", residents);
            // These texts belong to the year ending 30 June 2024, the year that the finally block
            // of the next test restores as the latest.
            Assert.Contains("year ending 30 June 2024", residents);
            Assert.Contains("$51,667 plus 45c for each $1 over $180,000", residents);
            _app.Send("back");
            Assert.Contains("$61,200 plus 45c for each $1 over $180,000", _app.Tap("Foreign residents"));
            _app.Send("back");
            Assert.Contains("$53,325 plus 45c for each $1 over $180,000", _app.Tap("Working holiday makers"));
        }

        [Fact]
        public void TaxRates_ShowTheLatestBundledYearNotAfterTheConfiguredOne_NoneBeforeTheFirst()
        {
            try
            {
                _app.ReturnToDashboard();
                SetRemoteValue("feature_taxrates_latest_year", "2022-23");
                _app.Tap("[ More ]");
                _app.Tap("Tax rates");
                Assert.Contains("year ending 30 June 2023", _app.Tap("Residents"));

                _app.ReturnToDashboard();
                // 2021-22 comes before the first bundled year, so no year can be shown and tax
                // rates answers with the disabled message.
                SetRemoteValue("feature_taxrates_latest_year", "2021-22");
                _app.Tap("[ More ]");
                Assert.StartsWith("! it is disabled", _app.Tap("Tax rates"));
            }
            finally
            {
                SetRemoteValue("feature_taxrates_latest_year", "2023-24");
            }
        }

        [Fact]
        public void BusinessPerformanceCheck_ComparesFiguresWithTheBenchmark_AndWithThePreviousResult()
        {
            _app.ReturnToDashboard();
            _app.Tap("[ More ]");
            Assert.StartsWith("== Business performance check ==", _app.Tap("Business performance check"));
            _app.Tap("[ Start ]");
            _app.Tap("(Food and dining)");
            var input = _app.Tap("(Bakeries and hot bread shops)");
            Assert.Contains("Business type: Food and dining - Bakeries and hot bread shops", input);

            // 200,000 in 6 months with 60,000 wages and 70,000 purchases: 400,000 a year, band B
            input = _app.Send("pick " + Line(input, "Number of months") + " 5");
            // The screen returned by the pick supplies the line number for the income entry.
            _app.Send("type " + Line(input, "Income") + " 200000");
            var expenses = _app.Tap("[ Enter expenses ]");
            _app.Send("type " + Line(expenses, "Wages") + " 60000");
            _app.Send("type " + Line(expenses, "Purchases") + " 70000");
            _app.Tap("[ Save ]");
            var result = _app.Tap("[ Calculate ]");
            // Traced: 200,000 over 6 months is 400,000 a year; purchases of 70,000 are 35% of the
            // 200,000 income, and wages plus purchases, 130,000, are 65%.
            Assert.Contains("Projected annual turnover: $400,000", result);
            Assert.Contains("Your cost of goods sold is 35% of your turnover, within the industry range of 30% to 36%.", result);
            Assert.Contains("Your total expenses are 65% of your turnover, below the industry range of 71% to 82%.", result);
            // A first calculation has no earlier result, so the compare button is not offered.
            Assert.DoesNotContain("Compare to previous results", result);

            // again with assets and liabilities: compared with the result before
            _app.Send("back");
            _app.Send("type " + Line(_app.Tap("[ Enter assets ]"), "Cash") + " 3000");
            _app.Tap("[ Save ]");
            _app.Send("type " + Line(_app.Tap("[ Enter liabilities ]"), "Amount you owe") + " 2000");
            _app.Tap("[ Save ]");
            // 3,000 over 2,000 gives 1.50 to 1. The earlier result had no liabilities, the case
            // where GetWorkingCapitalRatio gives null, so Previous shows that none were entered.
            Assert.Contains("Your working capital ratio is 1.50 to 1", _app.Tap("[ Calculate ]"));
            var compare = _app.Tap("[ Compare to previous results ]");
            Assert.Contains("Previous: no liabilities entered", compare);
            Assert.Contains("Current: 1.50 to 1", compare);

            // the figures are kept to resume
            _app.ReturnToDashboard();
            _app.Tap("[ More ]");
            _app.Tap("Business performance check");
            // Resume brings back the income of 200,000 typed for the first calculation, even after
            // leaving for the dashboard.
            Assert.Contains("entry 'Income': 200000", _app.Tap("[ Resume ]"));

            // reset forgets them and starts again from the industries
            _app.Tap("[ Reset ]");
            // The first Reset tap opens a screen with its own Reset button, and tapping that one
            // forgets the figures and returns to industry selection. Back then offers Start, not
            // Resume.
            Assert.Contains("SELECT YOUR INDUSTRY", _app.Tap("[ Reset ]"));
            Assert.Contains("[ Start ]", _app.Send("back"));
        }

        [Fact]
        public void ToolsAndCalculators_LookUpABusinessByNameAndNumber_WorkOutTaxWithheld()
        {
            using var server = new StandInServer(new[] { "abr.business.gov.au" });
            using var session = new PreviewSession(_app);
            _app.Tap("[ More ]");
            Assert.StartsWith("== Tools and calculators ==", _app.Tap("Tools and calculators"));

            // a name search in one state: its only match is cancelled, so it shows under all names
            var search = _app.Tap("(ABN Lookup)");
            _app.Send("type " + Line(search, "entry 'ABN, ACN or name'") + " bluegum");
            _app.Send("pick " + Line(search, "State") + " 7");
            _app.Tap("[ Search ]");
            // WaitFor is needed because the search result arrives after the tap returns. The
            // one-state search finds nothing, while All names finds two records, neither of them
            // the bakery.
            Assert.Contains("0 RECORDS FOUND", _app.Device.WaitFor("RECORDS FOUND"));
            var results = _app.Tap("[ All names ]");
            Assert.Contains("2 RECORDS FOUND", results);
            Assert.DoesNotContain("BAKERY", results);

            _app.Tap("BLUEGUM LANDSCAPING PTY LTD");
            var record = _app.Device.WaitFor("Record last updated");
            Assert.Contains("62760189553", record);
            Assert.Contains("Cancelled from 01 Jul 2019", record);
            Assert.Contains("30 Jun 2019", _app.Tap("[ Historical details ]"));

            // a business number opens its record at once
            _app.Send("back");
            // Two backs leave the record and then the results; the second returns the search
            // screen, which supplies the entry's line number.
            search = _app.Send("back");
            _app.Send("type " + Line(search, "entry 'ABN, ACN or name'") + " 78526018155");
            _app.Tap("[ Search ]");
            record = _app.Device.WaitFor("Record last updated");
            Assert.Contains("BLUEGUM BAKERY PTY LTD", record);
            Assert.Contains("Registered from", record);

            _app.Send("back");
            _app.Send("back");
            var calculator = _app.Tap("(Tax withheld calculator)");
            _app.Send("type " + Line(calculator, "Pay before tax") + " 1000");
            Assert.Contains("Tax withheld: $162 weekly", _app.Tap("[ Calculate ]"));

            _app.Send("back");
            Assert.Contains("Capital gains tax record keeping tool", _app.Tap("(Tax return tools)"));
        }

        /// <summary>
        /// The number of the first line of the screen that shows the text.
        /// </summary>
        private static string Line(string screen, string text)
        {
            // Only lines starting with a digit are numbered commands, and their number is the text
            // before the first '.'. Unlike AppFixture.Tap, this reads the screen it is given
            // rather than the current one.
            foreach (var line in screen.Split('\n'))
            {
                if (line.Contains(text) && char.IsDigit(line[0]))
                {
                    return line.Substring(0, line.IndexOf('.'));
                }
            }
            Assert.Fail($"No line shows {text}:\n{screen}");
            return null;
        }
    }
}
