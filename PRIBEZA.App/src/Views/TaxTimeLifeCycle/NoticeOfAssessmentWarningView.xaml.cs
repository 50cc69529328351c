/*
 * Shows a dialog-style popup whose view model gets an analytics context factory, a financial year
 * and a file path.
 */
using System;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NoticeOfAssessmentWarningView : Common.BasePopupPage<NoticeOfAssessmentWarningViewModel>
	{
		public NoticeOfAssessmentWarningView(Func<AnalyticsContext> analyticsContext, int financialYear, string filePath) : base(Common.PopupPageType.Dialog, null)
		{
			InitializeComponent();
			// The same instance serves as binding source and typed ViewModel, so XAML bindings and
			// code see one state.
			BindingContext = ViewModel = new NoticeOfAssessmentWarningViewModel(analyticsContext, financialYear, filePath);
			// FrameContainer exists only after InitializeComponent has run.
			Container = FrameContainer;
		}

		/// <summary>
		/// Padding is zero whatever style is passed.
		/// </summary>
		public override Thickness GetPagePadding(PageStyle type = PageStyle.Default) => new Thickness(0);
	}
}
