/*
 * Deduction subcategories with explicit numbers, so each stored value keeps its meaning when
 * members are added or moved. No member uses 15 or 17, and ChooseLater sits apart at 99; a stored
 * 15 still casts to DeductionSubType but matches no named member, so new members need numbers not
 * already taken.
 */
namespace PRIBEZA.App.Models.Deductions
{
    public enum DeductionSubType
    {
        Default = 0,
        FuelOil = 1,
        RepairsMaintenance = 2,
        RegistrationInsurance = 3,
        OtherCarExpense = 4,
        Other = 5,
        Transport = 6,
        BridgeTollFees = 7,
        MealsAccommodation = 8,
        IncidentalsOtherExpenses = 9,
        ProtectiveClothing = 10,
        Uniforms = 11,
        OccupationSpecificClothing = 12,
        LaunderingDryCleaning = 13,
        GeneralExcludingCarExpenses = 14,
        RepairsExcludingCarRepairs = 16,
        NonDeductibleExpenses = 18,
        ProfessionalFeesSubscriptions=19,
        InternetPhone=20,
        HomeOffice=21,
        ReferenceBooksMagazines=22,

        OvertimeMeal = 23,
        NonCompulsoryWorkUniform = 24,
        CompulsoryWorkUniform = 25,
        OtherWorkUniform = 26,

        ForeignRentalDebt = 27,
        FinancialInvestmentDeductions = 28,
        IncomeProtectionSicknessAccidentInsurancePremiums = 29,
        ElectionExpenses = 30,
        OtherDeductions = 31,
        LitigationCosts = 32,
        OtherExpensesIncurredInManagingTaxAffairs = 33,

        ChooseLater = 99
    }
}
