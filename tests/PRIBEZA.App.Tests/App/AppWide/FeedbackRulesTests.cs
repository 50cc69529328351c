/*
 * Checks FeedbackViewModel validation directly, with no app and with null passed for both
 * constructor arguments. Submit is enabled only once a rating is set. ValidateAnswers stops at the
 * first failing answer and leaves later answers unchecked, which is why Answer3 stays valid until
 * Answer2 is fixed.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.ViewModels.Feedback;
using Xunit;

namespace PRIBEZA.App.Tests.App.AppWide
{
    /// <summary>
    /// The feedback form's answers: optional, limited to the allowed characters, a percent sign
    /// followed by a space, and under 1000 characters; the first failing answer stops the check.
    /// </summary>
    public class FeedbackRulesTests
    {
        [Fact]
        public void Answers_FailOnCharactersPercentOrLength_AndAnEditClearsTheError()
        {
            var feedback = new FeedbackViewModel(null, null);
            Assert.False(feedback.IsSubmitButtonEnabled);
            feedback.Rating = 4;
            Assert.True(feedback.IsSubmitButtonEnabled);
            Assert.True(feedback.ValidateAnswers());

            // A percent sign followed by a space passes, while "5%off" fails the percent rule.
            feedback.Answer1.Value = "Saves 5 % of my time";
            feedback.Answer2.Value = "5%off";
            // "<b>" holds disallowed characters, but it is not checked on this pass because
            // Answer2 fails first.
            feedback.Answer3.Value = "<b>";

            Assert.False(feedback.ValidateAnswers());
            Assert.True(feedback.Answer1.IsValid);
            Assert.False(feedback.Answer2.IsValid);
            Assert.Equal(AppText.VAL0054.FormatWith("%"), feedback.Answer2.ErrorText);
            Assert.True(feedback.Answer3.IsValid);

            // The edit alone clears Answer2's error, without calling ValidateAnswers again.
            feedback.Answer2.Value = "5 % off";
            Assert.True(feedback.Answer2.IsValid);
            Assert.Empty(feedback.Answer2.ErrorText);

            Assert.False(feedback.ValidateAnswers());
            Assert.False(feedback.Answer3.IsValid);
            Assert.Equal(AppText.VAL0006.FormatWith("Description", "Feedback", "A-Z a-z 0-9 . , ! ? - : ; + % $ ' ( )"), feedback.Answer3.ErrorText);

            // Exactly 1000 characters fails and 999 passes, so the limit is strictly under 1000.
            feedback.Answer3.Value = new string('a', 1000);
            Assert.False(feedback.ValidateAnswers());
            Assert.Equal(AppText.VAL0007.FormatWith("Feedback", 1000), feedback.Answer3.ErrorText);

            feedback.Answer3.Value = new string('a', 999);
            Assert.True(feedback.ValidateAnswers());
        }
    }
}
