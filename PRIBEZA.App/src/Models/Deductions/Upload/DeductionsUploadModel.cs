using System.Collections.Generic;

namespace PRIBEZA.App.Models.Deductions.Upload
{
    /// <summary>
    /// What the upload flow carries from screen to screen: the year uploaded, the answers given and
    /// the results of the eligibility check and of the upload.
    /// </summary>
    public class DeductionsUploadModel
    {
        /// <summary>
        /// The steps of the upload flow.
        /// </summary>
        public enum UploadFlowState
        {
            Eligibility,
            Summary
        }

        public int FinancialYear { get; set; }

        public UploadFlowState CurrentState { get; set; }

        public UploadResultDetails EligibilityResultDetails { get; set; }

        public UploadResultDetails UploadResultDetails { get; set; }

        public bool? RegisteredForGst { get; set; }

        public bool? RegisteredForGstWholeYear { get; set; }

        public List<DateRangeModel> GSTRegisteredDates { get; set; } = new List<DateRangeModel>();
    }
}
