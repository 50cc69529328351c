using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Deductions.Upload
{
    /// <summary>
    /// A vehicle's claim by one method: the whole claim, and its self-education part.
    /// </summary>
    public class CalculationResultModel
    {
        public enum CalculationType
        {
            [Description("logbook")]
            LogBook,
            [Description("cents per kilometre")]
            CentPerKM
        }

        public CalculationType CalculationMethod { get; set; }

        public decimal Total { get; set; }

        public decimal SelfEdTotal { get; set; }
    }
}
