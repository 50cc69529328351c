using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers.Deductions.Upload
{
    /// <summary>
    /// The summary reports of the uploads to the tax return: one per financial year, kept as a page
    /// in the documents folder and shared as a PDF.
    /// </summary>
    public class SaveReportManager
    {
        static SaveReportManager _instance;

        public static SaveReportManager Instance => _instance ??= new SaveReportManager();

        private static string ReportFolder => Path.Combine(ServiceUtilities.FileSystem.DocumentPath, "UploadedSummaryReports");

        /// <summary>
        /// Keeps the summary of what was uploaded for the year, replacing an earlier one.
        /// </summary>
        public void SaveReport(int financialYear, AddDeductionsRequestModel request)
        {
            var html = new StringBuilder($"<html><body><h1>{financialYear.ToFinancialYearText()} uploaded summary</h1><table>");
            foreach (var expense in request.Expenses)
            {
                html.Append($"<tr><td>{expense.RecordedDate:dd/MM/yyyy}</td><td>{WebUtility.HtmlEncode(expense.ExpenseDescription)}</td><td>{expense.ClaimedAmount.FormatCurrency()}</td></tr>");
            }

            foreach (var trip in request.Vehicles.SelectMany(x => x.LogBooks).SelectMany(x => x.Trips))
            {
                html.Append($"<tr><td>{trip.TripDate:dd/MM/yyyy}</td><td>{WebUtility.HtmlEncode(trip.TripDescription)}</td><td>{trip.DistanceInKilometresNumber.FormatDistance()}</td></tr>");
            }

            foreach (var payment in request.Payments)
            {
                html.Append($"<tr><td>{payment.PaymentDate:dd/MM/yyyy}</td><td>{WebUtility.HtmlEncode(payment.PaymentDescription)}</td><td>{payment.PaymentAmount.FormatCurrency()}</td></tr>");
            }

            ServiceUtilities.FileSystem.DirectoryCreate(ReportFolder);
            ServiceUtilities.FileSystem.WriteAllText(ReportPath(financialYear), html.Append("</table></body></html>").ToString());
        }

        /// <summary>
        /// The financial years with a kept report, latest first.
        /// </summary>
        public List<int> GetReportYears() => ServiceUtilities.FileSystem.DirectoryExists(ReportFolder)
            ? ServiceUtilities.FileSystem.GetFiles(ReportFolder).Select(x => int.TryParse(Path.GetFileNameWithoutExtension(x), out var year) ? year : 0).Where(x => x > 0).OrderByDescending(x => x).ToList()
            : new List<int>();

        /// <summary>
        /// Shares the year's report as a PDF.
        /// </summary>
        public void ShareReport(int financialYear) =>
            ServiceContainer.Resolve<IShareReportService>().ShareReportAsPDF(File.ReadAllText(ReportPath(financialYear)));

        private static string ReportPath(int financialYear) => Path.Combine(ReportFolder, $"{financialYear}.html");
    }
}
