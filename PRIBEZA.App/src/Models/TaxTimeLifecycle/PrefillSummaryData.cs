using System;
using System.Collections.Generic;
using PRIBEZA.App.Models.Services;

namespace PRIBEZA.App.Models.TaxTimeLifecycle
{
    /// <summary>
    /// What a tax time detail page hands back to the prefill summary after it fetched data: the
    /// lists it fetched (null where it fetched none), the server time and why it fetched them.
    /// </summary>
    public class PrefillSummaryData
    {
        /// <summary>
        /// A first load (the summary keeps its lists where these are null) or a refresh (the
        /// summary takes both and reloads).
        /// </summary>
        public DataChangedReason Reason { get; set; }

        public List<GetPaySumRecListResponseModel.PayrollSummaryRecordModel> PayrollSummaries { get; set; }

        public List<IITRPrefillSummaryResponseModel.PrefillDataListViewModel> PrefillData { get; set; }

        public DateTime ServerTime { get; set; }
    }
}
