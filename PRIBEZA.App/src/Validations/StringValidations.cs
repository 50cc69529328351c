/*
 * Static checks for optional text input. A null or empty value always passes. Otherwise the check
 * is handed to extension methods from PRIBEZA.App.Extensions, with the one used chosen by
 * NumberType.
 */
using PRIBEZA.App.Extensions;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIBEZA.App.Validations
{
    public class StringValidations
    {
        public static bool IsValidCharacters(string value)
        {
            // Null and empty count as valid, so a required field needs a separate rule to reject
            // blanks.
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            return value.IsOnlyAllowedCharacters();
        }

        public static bool IsValidNumber(string value, NumberType numberType)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // Only the check matching numberType runs; any NumberType value not tested below falls
            // through to false.
            if (numberType == NumberType.Decimal && value.IsStringDecimalNumber())
            {
                return true;
            }

            if (numberType == NumberType.AlphaNumeric && value.IsAlphaNumeric())
            {
                return true;
            }

            if (numberType == NumberType.Integer && value.IsStringNullableInteger())
            {
                return true;
            }

            return false;
        }
    }
}
