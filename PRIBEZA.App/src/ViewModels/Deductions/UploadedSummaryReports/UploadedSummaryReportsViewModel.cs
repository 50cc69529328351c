/*
 * Builds one list row for each year SaveReportManager reports an uploaded summary for, titled with
 * that year's financial-year text; tapping a row shares that year's report.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.ViewModels.Deductions.UploadedSummaryReports
{
    /// <summary>
    /// The summary reports of the uploads, a year each; tapping one shares it.
    /// </summary>
    public class UploadedSummaryReportsViewModel : BaseViewModel<UploadedSummaryReportsViewModel>
    {
        private ObservableCollection<ListItemTemplateModel> _listItems = new ObservableCollection<ListItemTemplateModel>();

        public UploadedSummaryReportsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        public ObservableCollection<ListItemTemplateModel> ListItems
        {
            get => _listItems;
            set => SetProperty(ref _listItems, value);
        }

        public override bool InitialiseData()
        {
            // A new collection goes through the ListItems setter, so SetProperty raises one change
            // for the whole list. Each Tapped lambda captures its own year, so a row shares the
            // report of the year it names.
            ListItems = new ObservableCollection<ListItemTemplateModel>(SaveReportManager.Instance.GetReportYears().Select(year => new ListItemTemplateModel
            {
                Title = $"{year.ToFinancialYearText()} uploaded summary",
                Tapped = () => SaveReportManager.Instance.ShareReport(year)
            }));
            return base.InitialiseData();
        }
    }
}
