using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions.Upload;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    /// <summary>
    /// Base of the screens that show the result of an eligibility check or of an upload: an alert
    /// when it did not succeed, and the buttons to go on.
    /// </summary>
    public abstract class ResultViewModel<T> : BaseUploadViewModel<T>
    {
        private Message _alertMessage;
        private FormattedString _bodyText;

        protected ResultViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
            NavigateCommand = new Command(async parameter => await Navigate(parameter));
        }

        #region Properties

        public bool UploadWasSuccessful { get; protected set; }

        public bool AlreadyLodged { get; protected set; }

        public Message AlertMessage
        {
            get => _alertMessage;
            set => SetProperty(ref _alertMessage, value);
        }

        public FormattedString BodyText
        {
            get => _bodyText;
            set => SetProperty(ref _bodyText, value);
        }

        /// <summary>
        /// The style of the body text's spans.
        /// </summary>
        public Style SpanStyle { get; } = new Style(typeof(Span));

        public bool ShowBackToMyDeductions { get; set; } = true;

        public string SecondButtonText { get; set; }

        public object SecondButtonCommandParameter { get; set; }

        public ICommand GenerateReportCommand { get; set; }

        public ICommand NavigateCommand { get; }

        #endregion

        /// <summary>
        /// Goes where the button's parameter says.
        /// </summary>
        protected abstract Task Navigate(object navigationParameter);

        /// <summary>
        /// True when the check or upload went through: successful, with at most warnings.
        /// </summary>
        protected bool IsUploadResultSuccessOrWarning(UploadResultDetails resultDetails) =>
            resultDetails?.ResultType == MDUploadResultDisplayType.Sucessful
            && resultDetails.Messages.All(x => x.Severity != Models.Services.Severity.Error);

        /// <summary>
        /// A result that went through leads on to the next step; any other shows why it did not.
        /// </summary>
        protected virtual void SetAlertFromResults(UploadResultDetails resultDetails)
        {
            if (IsUploadResultSuccessOrWarning(resultDetails))
            {
                SecondButtonText = "Next";
                SecondButtonCommandParameter = NavigationActions.Next;
                return;
            }

            AlertMessage = new Message
            {
                AlertLevel = AlertLevel.Error,
                Title = resultDetails.ResultType == MDUploadResultDisplayType.UnableToConnect ? "Unable to connect" : "Unable to upload",
                Description = resultDetails.Messages.Any()
                    ? string.Join(System.Environment.NewLine, resultDetails.Messages.Select(x => x.Message))
                    : "Your records could not be sent. Check your connection and try again."
            };
        }
    }
}
