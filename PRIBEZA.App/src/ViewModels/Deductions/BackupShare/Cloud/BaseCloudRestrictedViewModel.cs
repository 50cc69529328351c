/*
 * Lays out the restricted-drive screen as four abstract image and text values plus one command.
 * Each subclass supplies those values and decides what continuing does.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Models;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.BackupShare.Cloud
{
    /// <summary>
    /// The screen shown when the device restricts the app from the cloud drive.
    /// </summary>
    public abstract class BaseCloudRestrictedViewModel<T> : BaseViewModel<T>
    {
        protected BaseCloudRestrictedViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        public abstract string CloudImageSource { get; }

        public abstract string TitleText { get; }

        public abstract string DescriptionText { get; }

        public abstract string ContinueText { get; }

        /// <summary>
        /// A new command is built on each read, and it runs the subclass's HandleContinue.
        /// </summary>
        public ICommand ContinueCommand => new Command(async () => await HandleContinue());

        protected abstract Task HandleContinue();
    }
}
