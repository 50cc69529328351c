/*
 * Walks a whole upload through the running app. Two uniform expenses are saved on the UI thread,
 * one without a cost, then the upload is started from the deductions home toolbar and taken
 * through eligibility, privacy, GST registration, review, upload and the uploaded summary.
 * OpenHome is borrowed from the deductions job tests through reflection, and Toolbar finds toolbar
 * items by their label. The upload records and both expenses are deleted on the UI thread at the
 * end, and the preview session is disposed by its using declaration.
 */
using System;
using System.Linq;
using System.Reflection;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Tests.App.Deductions;
using PRIBEZA.App.Tests.App.SignedIn;
using PRIBEZA.App.Tests.App.Start;
using Xunit;

namespace PRIBEZA.App.Tests.App.Upload
{
    /// <summary>
    /// Uploading a year's records to the tax return, in preview mode, from myDeductions' home:
    /// the eligibility check, the privacy notice, the GST registration, the review lists, the upload, its result and the uploaded summary.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class UploadJobTests
    {
        private readonly AppFixture _app;

        public UploadJobTests(AppFixture app)
        {
            _app = app;
        }

        private string OpenHome()
        {
            // Calls the non-public instance OpenHome on a new DeductionsJobTests built on the same
            // fixture.
            var openHome = typeof(DeductionsJobTests).GetMethod("OpenHome", BindingFlags.NonPublic | BindingFlags.Instance);
            return (string)openHome.Invoke(new DeductionsJobTests(_app), null);
        }

        private string Toolbar(string screen, string text)
        {
            // Takes the first line starting with toolbar:, cuts it just before ") " and the label,
            // and keeps the last word; for example, "toolbar: 1) Skip 2) Upload" with Upload gives
            // 2.
            var toolbar = screen.Split('\n').First(x => x.StartsWith("toolbar:"));
            var item = toolbar.Substring(0, toolbar.IndexOf(") " + text, StringComparison.Ordinal)).Split(' ').Last();
            return _app.Send("toolbar " + item);
        }

        [Fact]
        public void Upload_ChecksEligibility_AsksPrivacyAndGst_Uploads_AndKeepsTheSummary()
        {
            using var session = new PreviewSession(_app);
            var expense = _app.Device.UiThread.Invoke(() =>
            {
                var model = new GeneralExpenseModel { Date = DateTime.Today, Type = DeductionType.WorkRelatedUniform, ClientType = ClientType.Employee, Cost = 80m, ClaimAmount = 80m, Description = "Uploaded boots" };
                GeneralExpenseManager.Instance.SaveExpense(model);
                return model;
            });
            var incomplete = _app.Device.UiThread.Invoke(() =>
            {
                // No Cost is set on this expense, so it is the one that the review lists as
                // incomplete.
                var model = new GeneralExpenseModel { Date = DateTime.Today, Type = DeductionType.WorkRelatedUniform, ClientType = ClientType.Employee, ClaimAmount = 30m, Description = "Unpriced gloves" };
                GeneralExpenseManager.Instance.SaveExpense(model);
                return model;
            });

            var screen = Toolbar(OpenHome(), "Upload");
            Assert.StartsWith("== Upload to tax return ==", screen);
            screen = _app.Tap("[ Next ]");
            Assert.Contains("Privacy", screen);
            screen = _app.Tap("[ Agree ]");

            // the business records ask when the business was registered for GST
            Assert.Contains("registered for GST in this financial year", screen);
            var picker = screen.Split('\n').First(x => x.Contains("Registered for GST"));
            // Option 1 of the GST picker is chosen, using the number before its dot, before the
            // period is added.
            _app.Send("pick " + picker.Substring(0, picker.IndexOf('.')) + " 1");
            _app.Tap("[ Add period ]");
            screen = _app.Tap("[ Next ]");

            // the review lists the incomplete expense; once it is completed, its list closes
            Assert.Contains("Review your records before you upload them", screen);
            screen = _app.Tap("Incomplete expenses");
            Assert.StartsWith("== Incomplete expenses ==", screen);
            var form = _app.Tap("Unpriced gloves");
            var cost = form.Split('\n').First(x => x.Contains("entry 'Cost'"));
            // Typing a cost of 30.00 completes the expense, so saving returns to the review
            // without the incomplete list.
            form = _app.Send("type " + cost.Substring(0, cost.IndexOf('.')) + " 30.00");
            screen = Toolbar(form, "Save");
            Assert.Contains("Review your records before you upload them", screen);
            Assert.DoesNotContain("Incomplete expenses", screen);

            screen = _app.Tap("[ Upload ]");
            Assert.Contains("Records successfully uploaded", screen);
            // Both expenses get upload records, including the one completed during the review.
            Assert.True(_app.Device.UiThread.Invoke(() => DeductionsUploadRecordManager.Instance.RetrieveUploadRecordForExpense(expense.PK)) != null);
            Assert.True(_app.Device.UiThread.Invoke(() => DeductionsUploadRecordManager.Instance.RetrieveUploadRecordForExpense(incomplete.PK)) != null);

            screen = _app.Tap("[ View ]");
            Assert.StartsWith("== Uploaded Summary Reports ==", screen);
            screen = _app.Tap("uploaded summary");
            Assert.Contains("* shared ", screen);

            // The upload records are removed before the expenses they refer to.
            _app.Device.UiThread.Invoke(() =>
            {
                DeductionsUploadRecordManager.Instance.DeleteUploadRecords();
                GeneralExpenseManager.Instance.DeleteExpense(expense);
                GeneralExpenseManager.Instance.DeleteExpense(incomplete);
            });
        }
    }
}
