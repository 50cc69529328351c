using System.Threading.Tasks;
using PRIBEZA.App.ViewModels.PopUpMessages;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.PopUpMessages
{
    /// <summary>
    /// A message over the current page with one or two buttons; the task completes with true for
    /// the positive button and false for the negative one.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpMessagesView : BasePopupPage<PopUpMessagesViewModel>
    {
        public PopUpMessagesView(string title, string description, string positiveResponseItem, string negativeResponseItem, TaskCompletionSource<bool> tcs)
            : base(PopupPageType.Dialog)
        {
            InitializeComponent();
            BindingContext = ViewModel = new PopUpMessagesViewModel(AnalyticsContext, title, description, positiveResponseItem, negativeResponseItem, tcs);
            Container = Frame;
            Title = PageTitle = title;
        }

        /// <summary>
        /// Going back answers as the negative button does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.NegativeButtonCommand.Execute(null);
            return true;
        }
    }
}
