/*
 * Tests of validated form fields owned by a view model: rules declared in the owner's constructor
 * run when a field's Validate is called, and the outcome is stored in the field's IsValid and
 * ErrorText. The nested SearchFormViewModel hands the base a callback that appends every announced
 * text to a caller's list. It also overrides OnPropertyChanged to record each notification name,
 * so the tests can check announcements and notifications directly. Each test builds its own form,
 * so no state passes between tests.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using FluentValidation;
using PRIBEZA.App.Validations;
using PRIBEZA.App.ViewModels;
using Xunit;

namespace PRIBEZA.App.Tests.App.Components
{
    /// <summary>
    /// The form rules: a field validates against the rules its view model declares, shows the
    /// failing rule's text, and clears the error when the user changes the value.
    /// </summary>
    public class ValidatableObjectTests
    {
        private const string SEARCH_REQUIRED = "Enter a name or number.";
        private const string POSTCODE_INVALID = "Postcode must be up to 4 digits.";

        /// <summary>
        /// A search form shaped like the business search: a required search text and a postcode
        /// checked only for name searches.
        /// </summary>
        private class SearchFormViewModel : BaseViewModel<SearchFormViewModel>
        {
            /// <summary>
            /// The callback finishes at once with Task.CompletedTask, so awaiting validation in the
            /// last test adds announcements to the list before its asserts run.
            /// </summary>
            public SearchFormViewModel(List<string> announcements)
                : base(null, text => { announcements.Add(text); return Task.CompletedTask; })
            {
                // Both fields start as empty strings, so a fresh form's Search fails its required
                // rule until a value is assigned.
                Search = new ValidatableObject<SearchFormViewModel, string>(this, nameof(Search), string.Empty);
                Postcode = new ValidatableObject<SearchFormViewModel, string>(this, nameof(Postcode), string.Empty);

                RuleFor(x => x.Search).MustBeNotNullOrEmpty().WithMessage(SEARCH_REQUIRED);
                // The condition is read at validation time: with Search "Smith" the postcode rule
                // applies, and with Search "12345678901" it is skipped, so any postcode passes.
                RuleFor(x => x.Postcode)
                    .MustBeEmptyOrWholeNumber(false, 4)
                    .When(x => !x.Search.Value.StartsWith("1"))
                    .WithMessage(POSTCODE_INVALID);
            }

            public ValidatableObject<SearchFormViewModel, string> Search { get; }

            public ValidatableObject<SearchFormViewModel, string> Postcode { get; }

            public List<string> ChangedProperties { get; } = new List<string>();

            /// <summary>
            /// The base handling runs first, then the name is appended, so ChangedProperties keeps
            /// notifications in the order they arrived.
            /// </summary>
            protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                base.OnPropertyChanged(sender, e);
                ChangedProperties.Add(e.PropertyName);
            }
        }

        [Fact]
        public void Validate_FailingRule_SetsItsTextAndChangingTheValueClearsIt()
        {
            var form = new SearchFormViewModel(new List<string>());

            // Validate returns the same outcome it stores in IsValid, as the next two asserts
            // confirm.
            Assert.False(form.Search.Validate());
            Assert.False(form.Search.IsValid);
            Assert.Equal(SEARCH_REQUIRED, form.Search.ErrorText);

            // Assigning a new value resets the error without a fresh Validate: IsValid becomes
            // true and ErrorText empty.
            form.Search.Value = "Smith";

            Assert.True(form.Search.IsValid);
            Assert.Equal(string.Empty, form.Search.ErrorText);
            Assert.True(form.Search.Validate());
        }

        [Fact]
        public void Validate_ConditionalRule_AppliesOnlyWhileItsConditionHolds()
        {
            var form = new SearchFormViewModel(new List<string>());
            form.Search.Value = "Smith";
            // "20001" has five digits, one more than the four the postcode rule allows.
            form.Postcode.Value = "20001";

            Assert.False(form.Postcode.Validate());
            Assert.Equal(POSTCODE_INVALID, form.Postcode.ErrorText);

            // A search starting with "1" turns the postcode condition off, so the same "20001" now
            // validates.
            form.Search.Value = "12345678901";

            Assert.True(form.Postcode.Validate());
            Assert.Equal(string.Empty, form.Postcode.ErrorText);
        }

        [Fact]
        public void Value_Change_NotifiesTheOwnerOnceUnderTheFieldName()
        {
            var form = new SearchFormViewModel(new List<string>());

            form.Search.Value = "Smith";
            // The repeated, equal assignment raises no second notification, and the name reaches
            // the owner prefixed with the field's property name.
            form.Search.Value = "Smith";

            Assert.Equal(new[] { "Search.Value" }, form.ChangedProperties);
        }

        [Fact]
        public async Task ValidateAllValidatableObjects_ChecksEveryFieldAndAnnouncesOnlyOnFailure()
        {
            var announcements = new List<string>();
            var form = new SearchFormViewModel(announcements);
            // "ABC" is not a whole number and Search is still empty, so both fields fail below.
            form.Postcode.Value = "ABC";

            // One call validates every field instead of stopping at the first failure, and it
            // announces the given text once.
            Assert.False(await form.ValidateAllValidatableObjects("Unable to perform search."));
            Assert.False(form.Search.IsValid);
            Assert.False(form.Postcode.IsValid);
            Assert.Equal(new[] { "Unable to perform search." }, announcements);

            form.Search.Value = "Smith";
            form.Postcode.Value = "2000";

            // A passing run announces nothing, so the list still holds only the earlier failure
            // text.
            Assert.True(await form.ValidateAllValidatableObjects("Unable to perform search."));
            Assert.Single(announcements);
        }
    }
}
