using System;
using PRIBEZA.App.Common;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Models.Deductions.Upload;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    /// <summary>
    /// Base of the upload flow's screens: each works on the flow's shared model.
    /// </summary>
    public abstract class BaseUploadViewModel<T> : BaseViewModel<T>
    {
        protected BaseUploadViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext)
        {
            ModelData = modelData;
        }

        public DeductionsUploadModel ModelData { get; private set; }

        /// <summary>
        /// From FY2017 on, the review shows its totals.
        /// </summary>
        public bool IsPostFY2017 => !DeductionYearsManager.IsGreaterThan(FinancialYear.FY2017, ModelData.FinancialYear);

        /// <summary>
        /// From FY2022 on, non-deductible self-education trips no longer count.
        /// </summary>
        public bool IsPostFY2022 => !DeductionYearsManager.IsGreaterThan(FinancialYear.FY2022, ModelData.FinancialYear);

        /// <summary>
        /// Takes the flow's model.
        /// </summary>
        public virtual void LoadModelData(DeductionsUploadModel modelData)
        {
            ModelData = modelData;
        }

        /// <summary>
        /// The income's amount, less the GST in it when it is dated while the user was registered
        /// for GST (the whole year, or one of the periods given).
        /// </summary>
        protected decimal? CalculateIncomeAmountWithGst(GeneralIncomeModel income)
        {
            var inGstPeriod = ModelData.RegisteredForGst == true &&
                              (ModelData.RegisteredForGstWholeYear == true || GstUtilities.IsDateRegisteredForGst(income.TransactionDate, ModelData.GSTRegisteredDates));
            return inGstPeriod && income.GstIncluded && income.GstAmount.HasValue ? income.Amount - income.GstAmount : income.Amount;
        }
    }
}
