/*
 * Maps deduction types and sub-types to their on-screen names and back, tells which client types a
 * type belongs to, and lists the sub-types a type offers. Every date-dependent lookup goes through
 * MapTypeToDescriptionString. It hides ManageTaxAffairs from the split date on and
 * ManageTaxAffairs2 before it. HasSubTypes, GetSubTypeList and the reverse name lookup all build
 * on it. The tables are static, and the list-returning members hand out new lists rather than the
 * stored ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// The expense categories (deduction types) and sub-types: their names on screen, the client
    /// types each belongs to and the sub-types each offers. Managing tax affairs is split in two
    /// from FY2019: the older type covers earlier dates, ManageTaxAffairs2 (with sub-types) later.
    /// </summary>
    public static class DeductionTypeManager
    {
        /// <summary>
        /// The start of FY2019 as DeductionYearsManager computes it. A date on or after it counts
        /// as the later period, a date before it as the earlier one.
        /// </summary>
        private static readonly DateTime ManageTaxAffairsSplitDate = DeductionYearsManager.StartOfFinancialYearDate(FinancialYear.FY2019);

        /// <summary>
        /// DeductionTypes lists these keys as this dictionary enumerates them, so an entry added
        /// here also appears in that list. Both tax-affairs types share one name. For any date only
        /// one of them is visible, so the reverse lookup stays unambiguous.
        /// </summary>
        private static readonly Dictionary<DeductionType, string> TypeDescriptions = new Dictionary<DeductionType, string>
        {
            { DeductionType.CarExpensesWorkSelfEd, "Car expenses" },
            { DeductionType.WorkRelatedTravel, "Work-related travel" },
            { DeductionType.WorkRelatedUniform, "Work-related clothing, laundry and dry-cleaning" },
            { DeductionType.WorkRelatedSelfEducation, "Work-related self-education" },
            { DeductionType.WorkRelatedOther, "Other work-related expenses" },
            { DeductionType.GiftsDonations, "Gifts and donations" },
            { DeductionType.ManageTaxAffairs, "Cost of managing tax affairs" },
            { DeductionType.ManageTaxAffairs2, "Cost of managing tax affairs" },
            { DeductionType.InterestDeductions, "Interest deductions" },
            { DeductionType.DividendDeductions, "Dividend deductions" },
            { DeductionType.OtherDeductions, "Other deductions" },
            { DeductionType.MotorVehicleExpenses, "Motor vehicle expenses" },
            { DeductionType.RepairsAndMaintenance, "Repairs and maintenance" },
            { DeductionType.AllOtherExpenses, "All other expenses" },
            { DeductionType.ChooseLater, "Choose later" },
        };

        /// <summary>
        /// A sub-type missing here maps to null and can never be found by the reverse lookup. Names
        /// repeated from the type table do not clash, because the reverse lookup searches one enum
        /// at a time.
        /// </summary>
        private static readonly Dictionary<DeductionSubType, string> SubTypeDescriptions = new Dictionary<DeductionSubType, string>
        {
            { DeductionSubType.FuelOil, "Fuel and oil" },
            { DeductionSubType.RepairsMaintenance, "Repairs and maintenance" },
            { DeductionSubType.RegistrationInsurance, "Registration and insurance" },
            { DeductionSubType.OtherCarExpense, "Other car expenses" },
            { DeductionSubType.Other, "Other" },
            { DeductionSubType.Transport, "Transport" },
            { DeductionSubType.BridgeTollFees, "Bridge and toll fees" },
            { DeductionSubType.MealsAccommodation, "Meals and accommodation" },
            { DeductionSubType.IncidentalsOtherExpenses, "Incidentals and other expenses" },
            { DeductionSubType.ProtectiveClothing, "Protective clothing" },
            { DeductionSubType.Uniforms, "Uniforms" },
            { DeductionSubType.OccupationSpecificClothing, "Occupation-specific clothing" },
            { DeductionSubType.LaunderingDryCleaning, "Laundering and dry-cleaning" },
            { DeductionSubType.GeneralExcludingCarExpenses, "General expenses (excluding car expenses)" },
            { DeductionSubType.RepairsExcludingCarRepairs, "Repairs (excluding car repairs)" },
            { DeductionSubType.NonDeductibleExpenses, "Non-deductible expenses" },
            { DeductionSubType.ProfessionalFeesSubscriptions, "Professional fees and subscriptions" },
            { DeductionSubType.InternetPhone, "Internet and phone" },
            { DeductionSubType.HomeOffice, "Home office" },
            { DeductionSubType.ReferenceBooksMagazines, "Reference books and magazines" },
            { DeductionSubType.OvertimeMeal, "Overtime meals" },
            { DeductionSubType.NonCompulsoryWorkUniform, "Non-compulsory work uniform" },
            { DeductionSubType.CompulsoryWorkUniform, "Compulsory work uniform" },
            { DeductionSubType.OtherWorkUniform, "Other work clothing" },
            { DeductionSubType.ForeignRentalDebt, "Debt deductions on foreign rental income" },
            { DeductionSubType.FinancialInvestmentDeductions, "Financial investment deductions" },
            { DeductionSubType.IncomeProtectionSicknessAccidentInsurancePremiums, "Income protection, sickness and accident insurance premiums" },
            { DeductionSubType.ElectionExpenses, "Election expenses" },
            { DeductionSubType.OtherDeductions, "Other deductions" },
            { DeductionSubType.LitigationCosts, "Litigation costs" },
            { DeductionSubType.OtherExpensesIncurredInManagingTaxAffairs, "Other expenses incurred in managing tax affairs" },
            { DeductionSubType.ChooseLater, "Choose later" },
        };

        /// <summary>
        /// The same list instance is stored under both vehicle types in SubTypes, so changing it
        /// changes both. GetSubTypeList copies before inserting it, so this list is never altered
        /// there.
        /// </summary>
        private static readonly List<DeductionSubType> CarSubTypes = new List<DeductionSubType>
        {
            DeductionSubType.FuelOil, DeductionSubType.RepairsMaintenance, DeductionSubType.RegistrationInsurance, DeductionSubType.OtherCarExpense
        };

        /// <summary>
        /// A type without an entry here has no sub-types. ManageTaxAffairs has no entry, so only
        /// the later tax-affairs type offers sub-types.
        /// </summary>
        private static readonly Dictionary<DeductionType, List<DeductionSubType>> SubTypes = new Dictionary<DeductionType, List<DeductionSubType>>
        {
            { DeductionType.CarExpensesWorkSelfEd, CarSubTypes },
            { DeductionType.MotorVehicleExpenses, CarSubTypes },
            { DeductionType.WorkRelatedTravel, new List<DeductionSubType> { DeductionSubType.Transport, DeductionSubType.BridgeTollFees, DeductionSubType.MealsAccommodation, DeductionSubType.OvertimeMeal, DeductionSubType.IncidentalsOtherExpenses } },
            { DeductionType.WorkRelatedUniform, new List<DeductionSubType> { DeductionSubType.CompulsoryWorkUniform, DeductionSubType.NonCompulsoryWorkUniform, DeductionSubType.OccupationSpecificClothing, DeductionSubType.ProtectiveClothing, DeductionSubType.LaunderingDryCleaning, DeductionSubType.OtherWorkUniform } },
            { DeductionType.WorkRelatedSelfEducation, new List<DeductionSubType> { DeductionSubType.GeneralExcludingCarExpenses, DeductionSubType.RepairsExcludingCarRepairs, DeductionSubType.NonDeductibleExpenses } },
            { DeductionType.WorkRelatedOther, new List<DeductionSubType> { DeductionSubType.ProfessionalFeesSubscriptions, DeductionSubType.InternetPhone, DeductionSubType.HomeOffice, DeductionSubType.ReferenceBooksMagazines, DeductionSubType.Other } },
            { DeductionType.OtherDeductions, new List<DeductionSubType> { DeductionSubType.ForeignRentalDebt, DeductionSubType.FinancialInvestmentDeductions, DeductionSubType.IncomeProtectionSicknessAccidentInsurancePremiums, DeductionSubType.ElectionExpenses, DeductionSubType.OtherDeductions } },
            { DeductionType.ManageTaxAffairs2, new List<DeductionSubType> { DeductionSubType.LitigationCosts, DeductionSubType.OtherExpensesIncurredInManagingTaxAffairs } },
        };

        /// <summary>
        /// A type missing here matches no list of client types. ChooseLater is marked All, so it
        /// matches every list, even a null one.
        /// </summary>
        private static readonly Dictionary<DeductionType, ClientType> ClientTypes = new Dictionary<DeductionType, ClientType>
        {
            { DeductionType.CarExpensesWorkSelfEd, ClientType.Employee },
            { DeductionType.WorkRelatedTravel, ClientType.Employee },
            { DeductionType.WorkRelatedUniform, ClientType.Employee },
            { DeductionType.WorkRelatedSelfEducation, ClientType.Employee },
            { DeductionType.WorkRelatedOther, ClientType.Employee },
            { DeductionType.GiftsDonations, ClientType.General },
            { DeductionType.ManageTaxAffairs, ClientType.General },
            { DeductionType.ManageTaxAffairs2, ClientType.General },
            { DeductionType.InterestDeductions, ClientType.General },
            { DeductionType.DividendDeductions, ClientType.General },
            { DeductionType.OtherDeductions, ClientType.General },
            { DeductionType.MotorVehicleExpenses, ClientType.SoleTrader },
            { DeductionType.RepairsAndMaintenance, ClientType.SoleTrader },
            { DeductionType.AllOtherExpenses, ClientType.SoleTrader },
            { DeductionType.ChooseLater, ClientType.All },
        };

        /// <summary>
        /// Every category an expense can be given, in the order they are offered.
        /// </summary>
        public static List<DeductionType> DeductionTypes => TypeDescriptions.Keys.ToList();

        /// <summary>
        /// The categories that hold the expenses of a vehicle.
        /// </summary>
        public static List<DeductionType> CarExpensesDeductionTypes => new List<DeductionType> { DeductionType.CarExpensesWorkSelfEd, DeductionType.MotorVehicleExpenses };

        /// <summary>
        /// The name of a type or sub-type on the given date; null when it is not offered then.
        /// </summary>
        public static string MapTypeToDescriptionString(Enum type, DateTime date)
        {
            switch (type)
            {
                // These guarded cases must stay above the general DeductionType case, or the type
                // name would be returned whatever the date. For example, ManageTaxAffairs dated
                // the day before the split date skips this case and gets its name; dated on the
                // split date it gets null.
                case DeductionType.ManageTaxAffairs when date >= ManageTaxAffairsSplitDate:
                case DeductionType.ManageTaxAffairs2 when date < ManageTaxAffairsSplitDate:
                    return null;
                // The enum arrives boxed and is matched by its runtime type. A value not in the
                // table, such as an undefined cast number, gives null.
                case DeductionType deductionType:
                    return TypeDescriptions.TryGetValue(deductionType, out var typeDescription) ? typeDescription : null;
                case DeductionSubType subType:
                    return SubTypeDescriptions.TryGetValue(subType, out var subTypeDescription) ? subTypeDescription : null;
                // An enum of any other type has no name.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The type or sub-type with the given name on the given date; Default when none has it.
        /// </summary>
        public static T MapDescriptionStringToType<T>(string description, DateTime date) where T : struct, Enum
        {
            // Walks the values of T in enum order and returns the first whose name on that date
            // equals the text. Because the tax-affairs types share a name, the date picks between
            // them. "Cost of managing tax affairs" dated before the split gives ManageTaxAffairs;
            // dated on or after it gives ManageTaxAffairs2. No match yields the zero value of T.
            return Enum.GetValues(typeof(T)).Cast<T>().FirstOrDefault(x => MapTypeToDescriptionString(x, date) == description);
        }

        /// <summary>
        /// True when the type offers sub-types on the given date.
        /// </summary>
        public static bool HasSubTypes(DeductionType type, DateTime date)
        {
            // Both conditions are needed. A type hidden on the date, such as ManageTaxAffairs2
            // before the split, offers nothing even though it has an entry in SubTypes.
            return MapTypeToDescriptionString(type, date) != null && SubTypes.ContainsKey(type);
        }

        /// <summary>
        /// True when the type belongs to one of the client types; Choose later belongs to all.
        /// </summary>
        public static bool HasMatchingClientType(DeductionType type, List<ClientType> clientTypes)
        {
            // A type marked All matches before the list is looked at. Otherwise the list must
            // contain the type's client type or All, and a null list gives false through the
            // null-conditional comparison. For example, MotorVehicleExpenses against [Employee] is
            // false, and against [All] is true.
            return ClientTypes.TryGetValue(type, out var clientType)
                   && (clientType == ClientType.All || clientTypes?.Any(x => x == clientType || x == ClientType.All) == true);
        }

        /// <summary>
        /// The sub-types of the type on the given date, a new list each call. A self-education
        /// expense for a work vehicle takes the car sub-types as well.
        /// </summary>
        public static List<DeductionSubType> GetSubTypeList(DeductionType type, DateTime date, bool isWorkVehicle = false)
        {
            // A hidden type or a type without sub-types yields an empty list, never null, so
            // callers can bind or iterate it directly.
            if (!HasSubTypes(type, date))
            {
                return new List<DeductionSubType>();
            }

            // The copy keeps the insert below from altering the shared table entry.
            var subTypes = SubTypes[type].ToList();
            // Only self-education is widened, because for the vehicle types CarSubTypes already is
            // the whole list.
            if (isWorkVehicle && type == DeductionType.WorkRelatedSelfEducation)
            {
                // Car sub-types come first. A work-vehicle self-education expense therefore gets
                // seven sub-types: FuelOil, RepairsMaintenance, RegistrationInsurance and
                // OtherCarExpense, then GeneralExcludingCarExpenses, RepairsExcludingCarRepairs
                // and NonDeductibleExpenses.
                subTypes.InsertRange(0, CarSubTypes);
            }

            return subTypes;
        }
    }
}
