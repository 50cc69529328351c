/*
 * Backs the myDeductions profile page. The constructor reads the stored client type rows into a
 * list and sets one flag per client type, plus the business name from the sole trader row. Save
 * writes the flags back onto those rows, creating any that are missing, stores the whole list
 * through ClientTypeManager and then runs the leave action that the command passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.OnBoarding;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Options
{
    /// <summary>
    /// The user's profile for myDeductions: which client types they record for (employee, business
    /// with its name, general) and saving them, which also marks the profile as set.
    /// </summary>
    public class OptionsViewModel : BaseViewModel<OptionsViewModel>
    {
        /// <summary>
        /// Rows are keyed by a PK equal to the ClientType value; rows created in Update are added
        /// here and saved with the rest.
        /// </summary>
        private readonly List<ClientTypeModel> _clientTypes;
        private bool _isEmployee;
        private bool _isSoleTrader;
        private bool _isGeneral;
        private string _businessName;

        public OptionsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            _clientTypes = ClientTypeManager.Instance.GetClientTypes().ToList();
            // A missing row reads as not active, because the null-conditional result only equals
            // true when the row exists and is active.
            _isEmployee = GetClientType(ClientType.Employee)?.IsActive == true;
            _isSoleTrader = GetClientType(ClientType.SoleTrader)?.IsActive == true;
            _isGeneral = GetClientType(ClientType.General)?.IsActive == true;
            _businessName = GetClientType(ClientType.SoleTrader)?.Name;
        }

        #region Properties

        public bool IsEmployee
        {
            get => _isEmployee;
            set => SetProperty(ref _isEmployee, value);
        }

        public bool IsSoleTrader
        {
            get => _isSoleTrader;
            set => SetProperty(ref _isSoleTrader, value);
        }

        public bool IsGeneral
        {
            get => _isGeneral;
            set => SetProperty(ref _isGeneral, value);
        }

        public string BusinessName
        {
            get => _businessName;
            set => SetProperty(ref _businessName, value);
        }

        #endregion

        /// <summary>
        /// Save leaves by popping the current page, where Continue leaves through
        /// OnboardingHostViewModel.End.
        /// </summary>
        public ICommand SaveCommand => new Command(async () => await Save(AppNavigation.PopCurrentPage));

        /// <summary>
        /// The profile setup's Continue: myDeductions' home opens in its place.
        /// </summary>
        public ICommand ContinueCommand => new Command(async () => await Save(OnboardingHostViewModel.End));

        /// <summary>
        /// Stores the choices on the three client type rows, marks them prompted and leaves the page.
        /// </summary>
        public async Task Save(Func<Task> leave)
        {
            // All three rows are written on every save, unchecked ones as inactive, and the
            // business name is trimmed.
            Update(ClientType.Employee, IsEmployee, null);
            Update(ClientType.SoleTrader, IsSoleTrader, BusinessName?.Trim());
            Update(ClientType.General, IsGeneral, null);
            // The leave action runs only after the list is saved, so End's HasSetProfile check
            // runs after the rows are stored.
            ClientTypeManager.Instance.SaveClientTypes(_clientTypes);
            await leave();
        }

        private void Update(ClientType clientType, bool isActive, string name)
        {
            var model = GetClientType(clientType);
            if (model == null)
            {
                // A missing row is created with the client type's value as its key, so
                // GetClientType finds it on later calls.
                model = new ClientTypeModel { PK = (int)clientType };
                _clientTypes.Add(model);
            }

            model.IsActive = isActive;
            model.HasBeenPrompted = true;
            // Only the sole trader row carries a name; for the other rows the name argument is
            // ignored.
            if (clientType == ClientType.SoleTrader)
            {
                model.Name = name;
            }
        }

        /// <summary>
        /// With duplicate keys the first row wins; with no matching row the result is null.
        /// </summary>
        private ClientTypeModel GetClientType(ClientType clientType) => _clientTypes.FirstOrDefault(x => x.PK == (int)clientType);
    }
}
