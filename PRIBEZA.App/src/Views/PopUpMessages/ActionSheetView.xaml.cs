using System;
using System.Collections.Generic;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.PopUpMessages;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.PopUpMessages
{
    /// <summary>
    /// A list of actions over the current page; closed reports whether an action ran.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionSheetView : BasePopupPage<ActionSheetViewModel>
    {
        public ActionSheetView(string analyticsScreenName, FeatureName analyticsFeatureName, Dictionary<ParameterName, object> analyticsExtraParameters,
                               string title, string message, List<AlertAction> actions, Action<bool> closed)
            : base(PopupPageType.ActionSheet)
        {
            InitializeComponent();
            AnalyticsScreenName = analyticsScreenName;
            AnalyticsFeatureName = analyticsFeatureName;
            AnalyticsExtraParameters = analyticsExtraParameters;
            BindingContext = ViewModel = new ActionSheetViewModel(AnalyticsContext, actions, closed);
            Container = Frame;
            Title = PageTitle = title;
            TitleLabel.Text = title;
            TitleLabel.IsVisible = !string.IsNullOrEmpty(title);
            MessageLabel.Text = message;
            MessageLabel.IsVisible = !string.IsNullOrEmpty(message);
        }

        /// <summary>
        /// Going back closes the sheet as an unknown choice does, reporting that no action ran.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.ButtonCommand.Execute(null);
            return true;
        }
    }
}
