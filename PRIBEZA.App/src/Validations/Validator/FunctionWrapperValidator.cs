/*
 * Wraps a caller-supplied predicate as a FluentValidation property validator, so that function
 * alone decides whether a property value is valid and the validation context is ignored.
 */
using System;
using FluentValidation.Validators;

namespace PRIBEZA.App.Validations.Validator
{
    public class FunctionWrapperValidator<T, TProperty> : PropertyValidator<T, TProperty>
    {
        private Func<TProperty, bool> _validateFunction;

        public FunctionWrapperValidator(Func<TProperty, bool> validateFunction)
        {
            _validateFunction = validateFunction;
        }

        public override string Name => "FunctionWrapperValidator";
        
        /// Validate a property
        public override bool IsValid(FluentValidation.ValidationContext<T> context, TProperty value)
        {
            // DynamicInvoke makes a late-bound call and returns object, so the result is cast back
            // to bool.
            return (bool) _validateFunction.DynamicInvoke(value);
        }
    }
}
