/*
 * Shows the vehicle logbooks still open in the model's financial year, oldest start date first,
 * and each row's tap opens the close-logbook screen. InitialiseData rebuilds the list only when
 * the view model is not busy and DataStale is set, then clears DataStale; IsBusy is reset in its
 * finally block on every path. CloseLogbook chains two callbacks onto the item it passes to that
 * screen: this view model's OnDataChanged and the externally supplied
 * DataChangedCompletionHandler. OnDataChanged marks the data stale and pops the current page,
 * first popping the root navigation page too when no open logbook with a vehicle ID remains.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.Deductions.Trip;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    public class UploadIncompleteLogbookSummaryViewModel : BaseUploadViewModel<UploadIncompleteLogbookSummaryViewModel>
    {

        #region Member Variables

        /// <summary>
        /// Starts as an empty collection so bindings have something to show before the first load.
        /// </summary>
        private ObservableCollection<VehicleLogbookListItemModel> _vehicleLogbooks = new ObservableCollection<VehicleLogbookListItemModel>();

        #endregion

        #region Properties

        /// <summary>
        /// Set by the creator of this view model and appended to each close-logbook item's handler,
        /// so it runs after OnDataChanged.
        /// </summary>
        public Action DataChangedCompletionHandler { get; set; }

        public ObservableCollection<VehicleLogbookListItemModel> VehicleLogbooks
        {
            get => _vehicleLogbooks;
            set
            {
                _vehicleLogbooks = value;
                // The whole collection is replaced on reload, so a property-change notice is
                // raised for bindings to pick up the new instance.
                TriggerPropertyChanged(nameof(VehicleLogbooks));
            }
        }

        #endregion

        #region Constructors

        public UploadIncompleteLogbookSummaryViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
            ModelData.CurrentState = DeductionsUploadModel.UploadFlowState.Summary;
        }

        #endregion

        #region Methods

        public override bool InitialiseData()
        {
            // Guards against re-entry; a false result tells the caller nothing was reloaded.
            if (IsBusy)
            {
                return false;
            }
            try
            {
                IsBusy = true;
                // When the data is still fresh this returns false without touching the list, and
                // the finally block still clears IsBusy.
                if (!DataStale) return false;
                using (new PerfTimerLogger())
                {
                    // Select is lazy; the rows are projected when the ObservableCollection
                    // constructor enumerates them, and each tap passes its logbook model to
                    // CloseLogbook.
                    var openLogbooks = VehicleLogbookManager.Instance.GetOpenLogbooks(ModelData.FinancialYear).ToList().OrderBy(x => x.LogbookStartDate).Select(x => new VehicleLogbookListItemModel
                    {
                        LogbookModel = x,
                        Tapped = async () => await CloseLogbook(x)
                    });
                    VehicleLogbooks = new ObservableCollection<VehicleLogbookListItemModel>(openLogbooks);
                    DataStale = false;
                    return true;
                }
            }
            catch (Exception e)
            {
                Logging.LogError(e);
                return false;

            }
            finally
            {
                IsBusy = false;
            }
        }



        protected async System.Threading.Tasks.Task CloseLogbook(object navigationParameter)
        {
            // The parameter must be a VehicleLogbookModel; any other type fails the cast with an
            // InvalidCastException.
            var logbookModel = (VehicleLogbookModel) navigationParameter;
            var logbookItem = new VehicleLogbookListItemModel
            {
                LogbookID = logbookModel.PK,
                DataChangedCompletionHandler = () => OnDataChanged()
            };
            // Combining delegates makes both handlers run, OnDataChanged first and then the
            // external handler, when the close screen reports a change.
            logbookItem.DataChangedCompletionHandler += DataChangedCompletionHandler;
            await AppNavigation.PushModal(new CloseLogbookView(logbookItem), true);
        }

        public void OnDataChanged()
        {
            using (new PerfTimerLogger())
            {
                try
                {
                    DataStale = true;
                    // Keeps only the open logbooks whose VehicleID has a non-empty value.
                    var completeLogbooks = VehicleLogbookManager.Instance.GetOpenLogbooks(ModelData.FinancialYear).Where(x => x.VehicleID.HasNonEmptyValue());
                    if (!completeLogbooks.Any())
                    {
                        // When none are left, a page is also popped from the root navigation page,
                        // so two pops happen in total.
                        AppNavigation.GetRootNavigationPage().PopAsync();
                    }
                    AppNavigation.PopCurrentPage();
                }
                catch (Exception e)
                {
                    Logging.LogError(e);
                }
            }
        }
        #endregion
    }
}
