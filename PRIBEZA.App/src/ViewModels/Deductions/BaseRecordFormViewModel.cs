using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions
{
    /// <summary>
    /// Base of the expense and income forms: the receipt photo, the amounts typed, deleting the
    /// record and closing the form. After a change the opener's handler closes the form; otherwise
    /// the form closes itself.
    /// </summary>
    public abstract class BaseRecordFormViewModel<T> : BaseViewModel<T>
    {
        private string _photoPath;

        protected BaseRecordFormViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        /// <summary>
        /// The receipt photo's file name in the photo folder; null for none.
        /// </summary>
        protected string PhotoPath
        {
            get => _photoPath;
            set
            {
                _photoPath = value;
                TriggerPropertyChanged(nameof(PhotoText));
            }
        }

        /// <summary>
        /// The opener's handler, run once the record is saved or deleted.
        /// </summary>
        protected Action DataChangedCompletionHandler { get; set; }

        public string PhotoText => string.IsNullOrEmpty(_photoPath) ? "Add receipt photo" : "View receipt photo";

        public ICommand PhotoCommand => new Command(async () => await HandlePhoto());

        public ICommand CancelCommand => new Command(async () => await Close(false));

        private async Task HandlePhoto()
        {
            try
            {
                var photoService = ServiceContainer.Resolve<IPhotoService>();
                if (!string.IsNullOrEmpty(_photoPath))
                {
                    photoService.DisplayPhoto(Path.Combine(StoragePaths.MyDeductionsPhotoPath, _photoPath), () =>
                    {
                        PhotoPath = null;
                        return Task.FromResult(true);
                    });
                    return;
                }

                var fileName = $"{Guid.NewGuid()}.jpg";
                if (await photoService.ChoosePhoto(Path.Combine(StoragePaths.MyDeductionsPhotoPath, fileName), true) == PhotoResult.Saved)
                {
                    PhotoPath = fileName;
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Deletes the record once the user agrees.
        /// </summary>
        protected async Task Delete(string recordName, Action delete)
        {
            if (!await ServiceUtilities.Dialog.ShowMessageDialog($"Delete {recordName}", $"Do you want to delete this {recordName}?", "Delete", "Cancel"))
            {
                return;
            }

            delete();
            await Close(true);
        }

        protected virtual async Task Close(bool changed)
        {
            if (changed && DataChangedCompletionHandler != null)
            {
                DataChangedCompletionHandler();
                return;
            }

            await AppNavigation.PopCurrentPage();
        }

        protected static decimal? ToAmount(string value) =>
            string.IsNullOrWhiteSpace(value) ? (decimal?)null : value.StringToDecimal();
    }
}
