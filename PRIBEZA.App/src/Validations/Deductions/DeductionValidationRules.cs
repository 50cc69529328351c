using System;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels;
using FluentValidation;

namespace PRIBEZA.App.Validations.Deductions
{
    /// <summary>
    /// Date rules compare financial years, not calendar dates, so two dates in the same financial
    /// year always get the same result.
    /// </summary>
    public static class DeductionValidationRules
    {
        /// <summary>
        /// Check whether the string can be parsed as a decimal value and check whether the result of the parsing is lesser
        /// than <see cref="GeneralExpenseManager.ClaimedMaxAmount"/>
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeValidClaimAmount<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, string>
        {
            // Parsing and the upper limit both live in GeneralExpenseManager, so a change to the
            // maximum claim needs no change here.
            return ruleBuilder.Must(x => GeneralExpenseManager.IsClaimAmountValid(x.Value));
        }

        /// <summary>
        /// Check whether a generic <see cref="DateTime"/> field,
        /// when converted to a financial year (in int),
        /// is higher than or equal to the set year for a client type.
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeValidDateForClientType<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder, Func<T, ClientType> clientType) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, DateTime>
        {
            // Sole traders may claim from financial year 2017 onward, while every other client
            // type may claim from 2016; the client type is read from the view model each time the
            // rule runs.
            return ruleBuilder.Must((vm, x) =>
                x.Value.FinancialYear() >= (clientType.Invoke(vm) == ClientType.SoleTrader ? 2017 : 2016));
        }

        /// <summary>
        /// Check whether a generic <see cref="DateTime"/> field,
        /// when converted to a financial year (in int) is lesser than or equal to the financial year
        /// of the current system time (i.e. the set of the phone)
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeNotInFutureFinancialYear<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, DateTime>
        {
            // The current financial year is still allowed, and "now" is taken from DateUtilities
            // rather than straight from the clock.
            return ruleBuilder.Must(x => x.Value.FinancialYear() <= DateUtilities.DateTime.Now.FinancialYear());
        }

        /// <summary>
        /// Check whether a generic <see cref="DateTime"/> field,
        /// when converted to a financial year (in int) is not in the collection of uploaded financial years
        /// <see cref="DeductionsUploadRecordManager.RetrieveAllUploadRecords"/> 
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeNotInUploadedFinancialYear<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, DateTime>
        {
            // The upload records are fetched again each time the rule runs, so a year uploaded
            // while the form is open is blocked from then on; with no records, every date passes.
            return ruleBuilder.Must(x =>
                !DeductionsUploadRecordManager.Instance.RetrieveAllUploadRecords().Any(y =>
                    y.FinancialYear.Equals(x.Value.FinancialYear())));
        }
    }
}
