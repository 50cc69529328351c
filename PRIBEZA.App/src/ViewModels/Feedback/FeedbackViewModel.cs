/*
 * Collects user feedback, with a type, a rating and up to three free-text answers, and sends it to
 * the feedback service. Choosing a type through SelectedDetail sets the question texts and decides
 * whether the third question shows. The Submit button is enabled only when the rating is above
 * zero. On submit, the answers are validated, a loading overlay is shown, and connectivity is
 * checked. The request is then sent, and the response is validated. Success pushes the success
 * page. An offline device or an error hides the overlay and shows a message instead.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.Feedback;
using Xamarin.Essentials;

namespace PRIBEZA.App.ViewModels.Feedback
{
    public class FeedbackViewModel : BaseViewModel<FeedbackViewModel>
    {
        private bool _isSubmitted;
        private int _rating;
        private bool _isSubmitButtonEnabled;
        private string _selectedDetail;        
        private string _question1;
        private string _question2;
        private string _question3;
        private bool _isQuestion3Visible;

        public bool IsSubmitted
        {
            get => _isSubmitted;
            set
            {
                _isSubmitted = value;
                TriggerPropertyChanged(nameof(IsSubmitted));
            }
        }
        
        public int Rating
        {
            get => _rating;
            set
            {
                _rating = value;
                // The rating decides whether Submit is enabled. For example, 0 disables it and 3
                // enables it. Because this runs inside the setter, the two properties cannot get
                // out of step.
                IsSubmitButtonEnabled = _rating > 0;
                TriggerPropertyChanged(nameof(Rating));
            }
        }

        public bool IsSubmitButtonEnabled
        {
            get => _isSubmitButtonEnabled;
            set
            {
                _isSubmitButtonEnabled = value;
                TriggerPropertyChanged(nameof(IsSubmitButtonEnabled));
            }
        }

        public string SelectedDetail
        {
            get => _selectedDetail;
            set
            {
                _selectedDetail = value;                
                // The question texts are updated before SelectedDetail itself notifies, so the
                // bound labels already hold the matching questions.
                SetQuestions();                
                TriggerPropertyChanged(nameof(SelectedDetail));
            }
        }

        public string Question1
        {
            get => _question1;
            set
            {
                _question1 = value;
                TriggerPropertyChanged(nameof(Question1));
            }
        }

        public ValidatableObject<FeedbackViewModel, string> Answer1 { get; set; }

        public ValidatableObject<FeedbackViewModel, string> Answer2 { get; set; }

        public ValidatableObject<FeedbackViewModel, string> Answer3 { get; set; }

        public string Question2
        {
            get => _question2;
            set
            {
                _question2 = value;
                TriggerPropertyChanged(nameof(Question2));
            }
        }

        public string Question3
        {
            get => _question3;
            set
            {
                _question3 = value;
                TriggerPropertyChanged(nameof(Question3));
            }
        }

        public bool IsQuestion3Visible
        {
            get => _isQuestion3Visible;
            set
            {
                _isQuestion3Visible = value;
                TriggerPropertyChanged(nameof(IsQuestion3Visible));
            }
        }

        /// <summary>
        /// The getter builds a new list on every read. These three strings must match the case
        /// labels in SetQuestions.
        /// </summary>
        public IList<string> FeedbackList => new List<string> { "Issue", "Idea", "Compliment" };

        /// <summary>
        /// The getter builds a new command on every read. This property is also passed to the
        /// offline message below.
        /// </summary>
        public IAsyncCommand SubmitCommand => new AsyncCommand(async () =>
        {
            await HandleSubmitFeedback();
        });

        public FeedbackViewModel(Func<AnalyticsContext> analyticsContext, Func<string, Task> announceAccessibilityErrors) : base(analyticsContext, announceAccessibilityErrors)
        {
            InitialiseValidation();
        }

        private void InitialiseValidation()
        {
            Answer1 = new ValidatableObject<FeedbackViewModel, string>(this, nameof(Answer1));
            Answer2 = new ValidatableObject<FeedbackViewModel, string>(this, nameof(Answer2));
            Answer3 = new ValidatableObject<FeedbackViewModel, string>(this, nameof(Answer3));
        }

        /// <summary>
        /// A value not listed here, including null, leaves the previous questions and visibility in
        /// place. Idea hides the third question and clears its text.
        /// </summary>
        private void SetQuestions()
        {
            switch (SelectedDetail)
            {
                case "Issue":
                    Question1 = "Describe the issue you experienced";
                    Question2 = "How did you expect the service to work?";
                    Question3 = "How did this issue impact you?";
                    IsQuestion3Visible = true;
                    break;
                case "Idea":
                    Question1 = "What is your suggestion to improve services?";
                    Question2 = "How will implementing this idea help you?";
                    Question3 = "";
                    IsQuestion3Visible = false;
                    break;
                case "Compliment":
                    Question1 = "What did you like about this service?";
                    Question2 = "How did this service help you?";
                    Question3 = "Did you have any suggestions for further improvements?";
                    IsQuestion3Visible = true;
                    break;
            }
        }

        /// <summary>
        /// The checks run in order, and the first one that fails sets the error text and marks the
        /// editor invalid. If none fails, the error text is cleared and the editor's current
        /// IsValid is returned.
        /// </summary>
        private bool Validate(ValidatableObject<FeedbackViewModel, string> editor)
        {
            // An empty or null answer passes at once, and its error text is left untouched.
            if (editor.Value.IsNullOrEmpty())
                return true;

            var errorText = string.Empty;
            // This matches a percent sign at the end of the text or directly before a non-space
            // character. For example, "100%" and "5%off" match, while "5 % off" does not.
            var regex = new Regex(@"(?:(%$|%\S))");

            var containsPercentage = regex.IsMatch(editor.Value);

            if (!editor.Value.IsOnlyAllowedCharacters())
            {
                errorText = AppText.VAL0006.FormatWith("Description", "Feedback", "A-Z a-z 0-9 . , ! ? - : ; + % $ ' ( )");
                editor.IsValid = false;
            }
            else if (containsPercentage)
            {
                errorText = AppText.VAL0054.FormatWith("%");
                editor.IsValid = false;
            }
            else if (editor.Value.Length >= 1000)
            {
                errorText = AppText.VAL0007.FormatWith("Feedback", 1000);
                editor.IsValid = false;
            }

            editor.ErrorText = errorText;
            return editor.IsValid;
        }

        public bool ValidateAnswers()
        {
            // The && stops at the first invalid answer, so the answers after it keep their earlier
            // error text on this pass.
            return Validate(Answer1) && Validate(Answer2) && Validate(Answer3);
        }

        private async Task HandleSubmitFeedback()
        {
            // Validation failure returns before the overlay is shown, so there is no overlay to
            // hide here.
            if (!ValidateAnswers())
            {
                await AnnounceAccessibilityErrors("Unable to submit. Error was detected.");
                return;
            }

            // From this point, each path out of the method hides the overlay again: the offline
            // path, the success path and the catch path.
            ServiceUtilities.Dialog.ShowLoadingOverlay();

            if (!HttpUtilities.IsConnected())
            {
                await ServiceUtilities.Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayOfflineMessage(SubmitCommand);
                return;
            }

            try
            {
                var requestModel = new SendUserFeedbackRequestModel
                {
                    UserFeedbackTypeText = SelectedDetail,
                    UserSatisfactionRatingNumber = Rating,
                    DescriptionTextOne = Answer1.Value,
                    DescriptionTextTwo = Answer2.Value,
                    DescriptionTextThree = Answer3.Value,
                    MobileAppOperatingSystemVersionNumber = $"{ServiceUtilities.DeviceInfo.Platform} {ServiceUtilities.DeviceInfo.VersionString}",
                    MobileAppVersionNumber = ServiceUtilities.AppInfo.VersionString
                };

                var response = await ServiceUtilities.FeedbackServiceClient.SendUserFeedback(requestModel);
                // A response that fails validation throws, which jumps to the catch. Because of
                // that, the success page is pushed only for a response that passed.
                await response.DeserializeAndValidateResponseModel<FeedbackResponseModel>(ValidationMode.IgnoreProcessMessages);                
                await ServiceUtilities.Dialog.HideProgressOverlay();

                await AppNavigation.PushPage(new FeedbackSuccessView()); 
            }
            catch (Exception ex)
            {                           
                await ServiceUtilities.Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayErrorMessage(ex);
            }
        }
    }
}
