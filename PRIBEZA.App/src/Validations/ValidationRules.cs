using System;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.ViewModels;
using FluentValidation;

namespace PRIBEZA.App.Validations
{
    /// <summary>
    /// Each rule tests the wrapped Value of a ValidatableObject rather than the property itself, so
    /// rules can be chained on view model fields that hold a string or a DateTime.
    /// </summary>
    public static class ValidationRules
    {
        /// <summary>
        ///     Check wether a generic field is not null or is not an empty string
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeNotNullOrEmpty<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, string>
        {
            // Only empty or null text fails here; a value of spaces passes this rule.
            return ruleBuilder.Must(x => !x.Value.IsNullOrEmpty());
        }

        /// <summary>
        /// Check whether an genericfield is length equal to or shorter than the length provided.
        /// Returns true if the string is null or empty
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeEqualToOrShorterThan<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder, int length) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, string>
        {
            // A null value passes, so this rule can only cap the length and must be paired with
            // MustBeNotNullOrEmpty when the field is required.
            return ruleBuilder.Must(x => x.Value == null || x.Value.Length <= length);
        }

        /// <summary>
        /// Check whether a generic field and check whether the string is made up of only allowed characters (not case sensitive)
        /// See <see cref="StringExtensions.AllowedCharacters"/> for a list of allowed characters
        /// Returns false if the string contains one or more invalid characters.
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeOnlyAllowedCharacters<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, string>
        {
            // The extension is called on Value as it stands, so how a null or empty value is
            // treated is decided by IsOnlyAllowedCharacters.
            return ruleBuilder.Must(x => x.Value.IsOnlyAllowedCharacters());
        }

        /// <summary>
        /// Check whether a generic fieald is an empty string or a whole number.
        /// If is set to true, it will ignore white spaces while processing the string.
        /// Length <see cref="int"/> to length restriction
        /// Return false if the string is not empty or is not an integer, or does not match the length restriction.
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeEmptyOrWholeNumber<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder, bool ignoreWhiteSpace = false, params int[] length)
            where T : BaseViewModel<T> where TProperty : ValidatableObject<T, string>
        {
            // Null, empty and all-whitespace text pass before any number check runs, so an
            // optional field never fails here; the length values are only applied to non-blank
            // text.
            return ruleBuilder.Must(x =>
                System.String.IsNullOrWhiteSpace(x.Value) || x.Value.IsStringWholeNumber(ignoreWhiteSpace, length));
        }

        /// <summary>
        /// Check whether a generic field is an empty string, is a whole number or if allowNullable is set to true, returns true if the value is either, null, empty or whitespace.
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeNullableInteger<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder, bool allowNullable = true) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, string>
        {
            // With allowNullable left at true, blank input is the caller's choice to accept; pass
            // false to make the value required as well as numeric.
            return ruleBuilder.Must(x => x.Value.IsStringNullableInteger(allowNullable));
        }

        /// <summary>
        /// Check whether a generic field is an nullable integer and is not in the value of <see cref="int"/> value
        /// Returns false if the value is set to the value of <see cref="int"/> value
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeNotIntegerValue<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder, int value) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, string>
        {
            // Text that ToNullableInteger cannot turn into a number compares as not equal to
            // value, so it passes this rule and needs a separate numeric rule.
            return ruleBuilder.Must(x => x.Value.ToNullableInteger() != value);
        }

        /// <summary>
        /// Check whether a generic Field is a decimal number with length restrictions
        /// Returns true if the string its an empty string
        /// If the string is not empty, the decimal needs to be valid (length restrictions are part of the validation)
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeDecimalNumber<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder) where T :
            BaseViewModel<T> where TProperty :
            ValidatableObject<T, string>
        {
            // Blank handling and the length limits are left to IsStringDecimalNumber.
            return ruleBuilder.Must(x => x.Value.IsStringDecimalNumber());
        }

        /// <summary>
        /// Check whether a generic field is a decimal number with length restrictions and is lesser than
        /// or equal to a given decimal value.
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeLessThanOrEqualToDecimalValue<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder, decimal value = 999999999.99m, bool ignoreNullOrEmpty = true)
            where T : BaseViewModel<T> where TProperty : ValidatableObject<T, string>
        {
            // The default cap of 999999999.99 is the largest amount with nine whole digits and two
            // decimals; blank input passes unless ignoreNullOrEmpty is false.
            return ruleBuilder.Must(x => x.Value.IsLesserOrEqual(value, ignoreNullOrEmpty));
        }

        /// <summary>
        /// Check whether a generic field is a decimal number with length restrictions and is lesser than
        /// or equal to a given decimal value.
        /// </summary>
        public static IRuleBuilderOptions<T, TProperty> MustBeLessThanOrEqualToDecimalValue<T, TProperty>(
            this IRuleBuilder<T, TProperty> ruleBuilder, Func<T, decimal> value)
            where T : BaseViewModel<T> where TProperty : ValidatableObject<T, string>
        {
            // The limit is read from the view model each time the rule runs, so it can follow
            // other fields; blank input always passes.
            return ruleBuilder.Must((vm, x) => x.Value.IsLesserOrEqual(value.Invoke(vm), true));
        }
    }
}
