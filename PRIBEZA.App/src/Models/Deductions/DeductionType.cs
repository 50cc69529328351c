/*
 * Deduction categories with explicit values 0 to 15, each used once, so stored numbers keep their
 * meaning; Default is 0 and ChooseLater is 8, not the last.
 */
namespace PRIBEZA.App.Models.Deductions
{
    public enum DeductionType
    {
        Default = 0,
        CarExpensesWorkSelfEd = 1,
        WorkRelatedTravel = 2,
        WorkRelatedUniform = 3,
        WorkRelatedSelfEducation = 4,
        WorkRelatedOther = 5,
        GiftsDonations = 6,
        ManageTaxAffairs = 7,
        ChooseLater = 8,
        InterestDeductions = 9,
        DividendDeductions = 10,
        OtherDeductions = 11,
        MotorVehicleExpenses = 12,
        RepairsAndMaintenance = 13,
        AllOtherExpenses = 14,
        ManageTaxAffairs2 = 15,
    }
}
