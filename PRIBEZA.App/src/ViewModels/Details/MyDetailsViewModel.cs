/*
 * Loads the signed-in user's details with four calls to the details service client, run one after
 * another, and turns each response into display strings. LoadAsync runs inside
 * LoadServiceDataAsync, which InitialiseDataAsync passes the retry command and options to. Nothing
 * is announced until all four values are set; then one notification refreshes every binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.ViewModels.Details
{
    /// <summary>
    /// The details held about the signed-in user: name, date of birth, addresses and the bank
    /// accounts refunds are paid into.
    /// </summary>
    public class MyDetailsViewModel : BaseViewModel<MyDetailsViewModel>
    {
        public MyDetailsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        public string Name { get; private set; }

        public string DateOfBirth { get; private set; }

        public List<TitleValueItem<string>> Addresses { get; private set; } = new List<TitleValueItem<string>>();

        public List<TitleValueItem<string>> BankAccounts { get; private set; } = new List<TitleValueItem<string>>();

        public override Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            LoadServiceDataAsync(LoadAsync, retryCommand, options);

        /// <summary>
        /// Reads the user's name, date of birth, addresses and bank accounts.
        /// </summary>
        private async Task LoadAsync()
        {
            var client = ServiceContainer.Resolve<IDetailsServiceClient>();

            var names = await (await client.GetClientNames()).DeserializeAndValidateResponseModel<GetNameListResponseModel>(ValidationMode.IgnoreProcessMessages);
            // Only the first name returned is shown; a missing response, list or entry leaves Name
            // null.
            Name = names.Response?.ClientNames?.FirstOrDefault()?.UnstructuredFullName;

            var details = (await (await client.GetClientDetails()).DeserializeAndValidateResponseModel<GetClntDtlsOrch2ResponseModel>(ValidationMode.IgnoreProcessMessages)).Response;
            // Only the birth year decides whether a date is shown. Day and month are padded to two
            // digits, so day 5, month 3, year 1980 gives "05/03/1980".
            DateOfBirth = details?.IndividualBirthYear == null
                ? null
                : $"{details.IndividualBirthDayNumber:00}/{details.IndividualBirthMonthNumber:00}/{details.IndividualBirthYear}";

            var addresses = await (await client.GetAddressList()).DeserializeAndValidateResponseModel<GetAddrDtlsList2ResponseModel>(ValidationMode.IgnoreProcessMessages);
            // A missing address list gives no rows. Each value joins only the non-blank parts with
            // single spaces, so an empty second line leaves no double space. The title is the raw
            // address type code.
            Addresses = (addresses.Response?.ClientAddresses ?? new List<GetAddrDtlsList2ResponseModel.ClientAddressModel>())
                .Select(x => new TitleValueItem<string>
                {
                    Title = x.AddressTypeCode,
                    Value = string.Join(" ", new[] { x.SemiStructuredGeographicAddressLine1, x.SemiStructuredGeographicAddressLine2, x.StructuredGeographicAddressLocalityName, x.StructuredGeographicAddressStateCode, x.StructuredGeographicAddressPostcode }
                        .Where(y => !string.IsNullOrWhiteSpace(y)))
                })
                .ToList();

            var accounts = await (await client.GetFIAList()).DeserializeAndValidateResponseModel<GetFIADetailListResponseModel>(ValidationMode.IgnoreProcessMessages);
            // Each account's name is its title and "BSB x Account y" its value; a missing list
            // gives no rows.
            BankAccounts = (accounts.Response?.FinancialInstitutionAccount ?? new List<GetFIADetailListResponseModel.FinancialInstitutionAccountModel>())
                .Select(x => new TitleValueItem<string> { Title = x.FinancialInstitutionAccountName, Value = $"BSB {x.BankStateBranchNumber} Account {x.FinancialInstitutionAccountNumber}" })
                .ToList();

            // An empty property name tells bindings that every property changed. The properties
            // above have private auto setters that raise nothing themselves.
            TriggerPropertyChanged(string.Empty);
        }
    }
}
