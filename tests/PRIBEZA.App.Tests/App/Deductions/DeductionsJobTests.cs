/*
 * UI tests drive the shared running app through AppFixture, which takes text commands (tap, type,
 * pick, toggle, toolbar, answer) and returns the next screen as text. The helpers find a numbered
 * screen line by the text it shows and send a command with that line's number. OpenHome walks the
 * onboarding and profile only on the first opening in the process and keeps those screens in a
 * static array, so the first-opening test can check them whichever test ran first. After that it
 * picks the current financial year. Each test runs inside a PreviewSession.
 */
using System;
using System.IO;
using System.Linq;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Tests.App.SignedIn;
using PRIBEZA.App.Tests.App.Start;
using Xunit;

namespace PRIBEZA.App.Tests.App.Deductions
{
    /// <summary>
    /// The myDeductions record jobs, from the dashboard of the app as the host starts it, signed in
    /// (myDeductions is on the signed-in More menu): the feature onboarding and profile, expenses,
    /// income, reminders and options.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class DeductionsJobTests
    {
        private const string Home = "== myDeductions ==";

        /// <summary>
        /// The screens of the first opening of myDeductions, from its onboarding to its home.
        /// </summary>
        private static string[] _firstOpenScreens;

        private readonly AppFixture _app;

        public DeductionsJobTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Starting from the dashboard each time lets a test open myDeductions whatever screen the
        /// previous test left.
        /// </summary>
        private string OpenFromMore()
        {
            _app.ReturnToDashboard();
            _app.Tap("[ More ]");
            return PastNotices(_app.Tap("(myDeductions)"));
        }

        /// <summary>
        /// The home's one-off notices come first: each is left with OK.
        /// </summary>
        private string PastNotices(string screen)
        {
            // At most eight OK taps; the loop stops early once the home header shows or no OK
            // button is left.
            for (var i = 0; i < 8 && !screen.StartsWith(Home) && screen.Contains("[ OK ]"); i++)
            {
                screen = _app.Tap("[ OK ]");
            }
            return screen;
        }

        /// <summary>
        /// Opens myDeductions from the dashboard. The first opening goes through the onboarding,
        /// connecting the cloud drive through its guide, and the profile, choosing employee and business.
        /// </summary>
        private string OpenHome()
        {
            var screen = OpenFromMore();
            // Non-null once onboarding has been walked, so later openings skip straight to picking
            // the year.
            if (_firstOpenScreens == null)
            {
                var screens = new[] { screen }.ToList();
                // The Personalise screen ends the walk; the cap of ten screens keeps a changed
                // flow from looping forever.
                while (!screen.StartsWith("== Personalise ==") && screens.Count < 10)
                {
                    // The "is connected" page goes on with Continue; the other pages are moved on
                    // by whichever of Connect, Next or Get started Tap is given.
                    screen = screen.Contains(" is connected ==") ? _app.Tap("[ Continue ]") : _app.Tap("[ Connect ]", "[ Next ]", "[ Get started ]");
                    screens.Add(screen);
                }
                Directory.Delete(Path.Combine(_app.DataFolder, "cloud"), true);
                // Toggle counts only numbered switch lines, so 0 and 1 are the first and second
                // switches; the second is read from a fresh Show because the first toggle changes
                // the screen.
                Toggle(screen, 0);
                screen = Toggle(_app.Device.Show(), 1);
                // This name is what the home's "records summary" header shows once the profile is
                // saved.
                Type(screen, "Business name", "Plumbing Co");
                // the profile's Continue opens the home in the onboarding's place
                screens.Add(screen = PastNotices(_app.Tap("[ Continue ]")));
                _firstOpenScreens = screens.ToArray();
            }
            Assert.StartsWith(Home, screen);
            // the records below are dated today, so the home shows the current financial year
            var year = DateTime.Now.FinancialYear().ToFinancialYearText(FinancialYearFormat.Short);
            // The option list follows the first '[': the trailing ']' is trimmed, the list is
            // split on " | ", the option ending in the short year text is taken, and its first
            // word is the index sent with pick.
            var picker = screen.Split('\n').First(x => x.Contains("picker 'Financial year'"));
            var index = picker.Substring(picker.IndexOf('[') + 1).TrimEnd(']').Split(" | ").First(x => x.EndsWith(" " + year)).Split(' ')[0];
            return _app.Send($"pick {LineOf(screen, "picker 'Financial year'")} {index}");
        }

        private static int LineOf(string screen, string text)
        {
            // Numbered lines start with a digit and their number ends at the first '.', so "12.
            // entry 'Cost'" gives 12. On failure, the assert message carries the whole screen.
            var line = screen.Split('\n').FirstOrDefault(x => char.IsDigit(x.FirstOrDefault()) && x.Contains(text));
            Assert.True(line != null, $"No line shows {text}:\n{screen}");
            return int.Parse(line.Substring(0, line.IndexOf('.')));
        }

        private string Type(string screen, string placeholder, string text) => _app.Send($"type {LineOf(screen, $"entry '{placeholder}'")} {text}");

        private string Toggle(string screen, int index)
        {
            var line = screen.Split('\n').Where(x => char.IsDigit(x.FirstOrDefault()) && x.Contains("switch:")).ElementAt(index);
            return _app.Send("toggle " + line.Substring(0, line.IndexOf('.')));
        }

        private string Toolbar(string screen, string text)
        {
            var toolbar = screen.Split('\n').First(x => x.StartsWith("toolbar:"));
            // Toolbar items are written "number) text": for "toolbar: 1) Add 2) Save" and "Save",
            // the part before ") Save" is "toolbar: 1) Add 2", whose last word, 2, is the item
            // sent.
            var item = toolbar.Substring(0, toolbar.IndexOf(") " + text, StringComparison.Ordinal)).Split(' ').Last();
            return _app.Send("toolbar " + item);
        }

        [Fact]
        public void FirstOpening_ShowsTheOnboardingThenTheProfile()
        {
            using var session = new PreviewSession(_app);
            OpenHome();

            // the welcome page comes first only for a user with no records yet
            var pages = _firstOpenScreens.SkipWhile(x => x.Contains("Welcome to myDeductions")).ToList();
            // Pages are counted from "Capture your records", since the welcome screens, when
            // shown, are skipped first.
            Assert.Contains("Capture your records", pages[0]);
            Assert.Contains("Upload at tax time", pages[1]);
            Assert.Contains("Back up your records", pages[2]);
            // the cloud page's guide connects the cloud drive
            Assert.StartsWith("== Connect cloud drive ==", pages[3]);
            Assert.StartsWith("== Your Google Drive is connected ==", pages[4]);
            Assert.StartsWith("== Personalise ==", pages[5]);
            Assert.Contains("Plumbing Co records summary", _firstOpenScreens.Last());
            // The manager is queried on the app's UI thread, where its state lives.
            Assert.True(_app.Device.UiThread.Invoke(() => ClientTypeManager.Instance.HasSetProfile()));
        }

        [Fact]
        public void Expense_IsAddedWithCategoryAndReceipt_EditedAndDeleted()
        {
            using var session = new PreviewSession(_app);
            // The label is matched only by its start, since the Expenses entry goes on past
            // "(Expenses".
            var summary = _app.Send($"tap {LineOf(OpenHome(), "(Expenses")}");
            Assert.StartsWith("== Expenses ==", summary);

            var form = Toolbar(summary, "Add");
            Assert.StartsWith("== Add expense ==", form);
            // The category is chosen in two steps, the group and then the item within it, and the
            // form then shows both joined.
            _app.Tap("(Choose a category)");
            _app.Tap("Work-related clothing");
            form = _app.Tap("Protective clothing");
            Assert.Contains("(Work-related clothing, laundry and dry-cleaning - Protective clothing)", form);
            Type(form, "Description", "Safety boots");
            Type(form, "Cost", "120.00");
            Type(form, "Claim amount", "100.00");
            Assert.StartsWith("== prompt: Choose photo", _app.Tap("(Add receipt photo)"));
            var receipt = Path.Combine(_app.DataFolder, "receipt.jpg");
            File.WriteAllBytes(receipt, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            // Answering the photo prompt with a file path attaches that file as the receipt.
            form = _app.Send("answer " + receipt);
            Assert.Contains("(View receipt photo)", form);

            summary = Toolbar(form, "Save");
            Assert.StartsWith("== Expenses ==", summary);

            // other records of this month may be listed too
            var list = _app.Tap(DateTime.Now.ToString("MMMM yyyy"));
            // The list opens by tapping its month header, taken from today's date, since the new
            // record is dated today.
            Assert.Contains("Safety boots | $100.00", list);
            form = _app.Tap("Safety boots");
            Assert.StartsWith("== Edit expense ==", form);
            // Type returns the edited form, so the claim change and the save go through in one
            // line.
            list = Toolbar(Type(form, "Claim amount", "80.00"), "Save");
            Assert.Contains("Safety boots | $80.00", list);

            _app.Tap("Safety boots");
            _app.Tap("[ Delete expense ]");
            Assert.DoesNotContain("Safety boots", _app.Tap("[ Delete ]"));
            // The expense must be gone from storage too, not just from the list on screen.
            Assert.DoesNotContain(_app.Device.UiThread.Invoke(() => GeneralExpenseManager.Instance.GetCompleteExpenses(0).ToList()), x => x.Description == "Safety boots");
        }

        [Fact]
        public void Income_IsAddedEditedAndDeleted()
        {
            using var session = new PreviewSession(_app);
            var summary = _app.Send($"tap {LineOf(OpenHome(), "(Income")}");
            Assert.StartsWith("== Income ==", summary);

            var form = Toolbar(summary, "Add");
            Type(form, "Amount", "550.00");
            Type(form, "Description", "Invoice 17");
            // Option 0 of the payment method, which the edit form later shows as Bank transfer.
            form = _app.Send($"pick {LineOf(form, "picker 'Payment method'")} 0");
            Toolbar(form, "Save");

            // other income of this month may be listed too, under the month's header alone
            var month = _app.Tap(DateTime.Now.ToString("MMMM yyyy"));
            Assert.Contains("Invoice 17 | $550.00", month);
            // Exactly one line carries the month header, so income of this month is grouped under
            // a single header.
            Assert.Single(month.Split('\n'), x => x.Contains(DateTime.Now.ToString("MMMM yyyy") + " |"));
            form = _app.Tap("Invoice 17");
            Assert.Contains("picker 'Payment method': Bank transfer", form);
            var list = Toolbar(Type(form, "Amount", "600.00"), "Save");
            Assert.Contains("Invoice 17 | $600.00", list);

            _app.Tap("Invoice 17");
            _app.Tap("[ Delete income ]");
            Assert.DoesNotContain("Invoice 17", _app.Tap("[ Delete ]"));
            Assert.DoesNotContain(_app.Device.UiThread.Invoke(() => GeneralIncomeManager.Instance.GetCompleteIncome(0).ToList()), x => x.Description == "Invoice 17");
        }

        [Fact]
        public void Reminder_ForALogbookStillInUse_IsShownAndDismissed()
        {
            using var session = new PreviewSession(_app);
            var financialYear = DateTime.Now.FinancialYear();
            // The vehicle and logbook are saved on the UI thread before myDeductions opens. The
            // logbook starts at the start of the previous financial year and runs 90 days, and the
            // reminders screen is expected to list it.
            _app.Device.UiThread.Invoke(() =>
            {
                var vehicle = new VehicleModel { VehicleRegistration = "LOG123" };
                new VehicleDatabase().InsertOrUpdate(vehicle);
                var start = (financialYear - 1).GetStartOfFinancialYearDateTime();
                new VehicleLogbookDatabase().InsertOrUpdate(new VehicleLogbookModel { VehicleId = vehicle.PK, LogbookStartDate = start, LogbookFinishDate = start.AddDays(90) });
            });

            OpenHome();
            // Only the start is matched, since the button text goes on with the count of
            // reminders.
            var reminders = _app.Tap("[ Reminders (");
            Assert.StartsWith("== Reminders ==", reminders);
            Assert.Contains("LOG123", reminders);

            reminders = _app.Tap("(Dismiss)");
            Assert.Contains("Currently no logbook reminders", reminders);
        }

        [Fact]
        public void Options_SetTheClientTypes()
        {
            using var session = new PreviewSession(_app);
            // The home's Settings toolbar item opens Options; the business name saved there
            // replaces the one set in the profile.
            var options = Toolbar(OpenHome(), "Settings");
            Assert.StartsWith("== Options ==", options);
            Type(options, "Business name", "Tiling Co");
            Toolbar(options, "Save");

            Assert.Contains("Tiling Co records summary", _app.Device.Show());
        }
    }
}
