/*
 * Builds the lodgment and payment items the app shows from tax office service responses. The async
 * fetch methods call the service clients, and each one stores its response's Date header,
 * converted to Canberra time, in _serverTime before returning the deserialized data. Account and
 * balance summaries are read page by page. The synchronous GetLodgments and GetPayments overloads
 * then filter, join and sort those results against _serverTime, so a fetch has to run first or
 * every date test compares against DateTime's default value. CreateLodgment and UpdateLodgment
 * fill in each lodgment's text, flags and action, GetLodgmentLink picks its link, and
 * UpdateLodgments and UpdatePayments refresh flags on items that already exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Payments;
using PRIBEZA.App.Managers.TaxTimeLifecycle;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Actions;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using static PRIBEZA.App.Models.Services.GetAccountListSummary3ResponseModel;
using static PRIBEZA.App.Models.Services.LodgmentListResponseModel;
using static PRIBEZA.App.Models.Services.GetAccountBalanceSummariesResponseModel;
using static PRIBEZA.App.Models.Services.GetRoleListSummaryResponseModel;

namespace PRIBEZA.App.Managers.Actions
{
    /// <summary>
    /// One shared instance holds _serverTime, so whichever fetch finished last on any caller sets
    /// the "today" that every later filter and overdue check uses.
    /// </summary>
    public class ActionsManager
    {
        /// <summary>
        /// Created on first read and returned unchanged afterwards.
        /// </summary>
        public static ActionsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ActionsManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Taxlink to trigger Tax Time Lifecycle manager 
        /// </summary>
        public const string TaxTimeLifecycleManagerLink = "TAX_TIME_LIFECYCLE";

        private static ActionsManager _instance;
        /// <summary>
        /// The server's current time, overwritten by each fetch. It stands in for "today" in the
        /// overdue, financial year and role end-date tests, so results follow the server clock
        /// rather than the device clock. It holds DateTime's default value until some fetch has
        /// run.
        /// </summary>
        private DateTime _serverTime;

        /// <summary>
        /// Reads the account type code table that later turns type codes into names and
        /// descriptions in CreateLodgment and GetPayments.
        /// </summary>
        public async Task<CodesTable> GetAccountTypes()
        {
            var httpResponse = await CodeTableServiceClient.GetCodesTable(CodesTableName.ATOONLINE_ACC_TYPE);
            _serverTime = httpResponse.GetHeaderDateConvertedToCanberraTime();
            return await httpResponse.DeserializeAndValidate<CodesTable>();
        }

        /// <summary>
        /// Returns the raw lodgment details that the synchronous GetLodgments overload filters into
        /// LodgmentItems.
        /// </summary>
        public async Task<List<LodgmentListDetailModel>> GetLodgments() 
        {
            var httpResponse = await ActionsServiceClient.GetLodgmentViews();
            _serverTime = httpResponse.GetHeaderDateConvertedToCanberraTime();
            var response = await httpResponse.DeserializeAndValidateResponseModel<LodgmentListResponseModel>();
            return response.Response.LodgmentListDetails;
        }

        /// <summary>
        /// Gets account summaries and handles paged responses
        /// </summary>
        /// <returns>The account summaries.</returns>
        public async Task<List<AccountSummaryDetailModel>> GetAccountSummaries()
        {
            // Record numbers start at 1, and each page moves the start forward by the number of
            // records it returned.
            var results = new List<AccountSummaryDetailModel>();
            int recordStartNumber = 1;

            ResponseModel<GetAccountListSummary3ResponseModel> response;
            do
            {
                // For example, with a total of 120 and pages of 50, the requests start at 1, 51
                // and 101. After the third page the start is 151, which is past the total, so the
                // loop stops after three calls.
                var httpResponse = await ActionsServiceClient.GetAccountSummaries(recordStartNumber);
                _serverTime = httpResponse.GetHeaderDateConvertedToCanberraTime();
                // The listed message codes go to the validator together with
                // OnlyValidateProcessMessages; how each code is treated is decided inside that
                // extension.
                response = await httpResponse.DeserializeAndValidateResponseModel<GetAccountListSummary3ResponseModel>(ValidationMode.OnlyValidateProcessMessages, new[]
                {
                    "40199",
                    "40108",
                    "50059",
                    "50007"
                });

                // A page with no payload ends paging early, and the records already collected are
                // still returned.
                if (response.Response == null)
                {
                    break;
                }

                results.AddRange(response.Response.AccountSummaryDetails);
                recordStartNumber += response.Response.ControlRecordsCount ?? 0;

            } while (recordStartNumber <= response.Response.Pagination.RecordTotalCount);

            return results;
        }

        /// <summary>
        /// Gets account balance summaries and handles paged responses
        /// </summary>
        /// <returns>The account balance summaries.</returns>
        public async Task<List<AccountBalanceSummaryDetailsModel>> GetAccountBalanceSummaries(List<AccountSummaryDetailModel> accounts)
        {
            var results = new List<AccountBalanceSummaryDetailsModel>();

            // The balance service is called only when at least one account would show a payment
            // and is not type "400" and has a PaymentArrangementID equal to 0. A null arrangement
            // ID does not compare equal to 0, so such accounts do not trigger the call. When
            // nothing qualifies, an empty list comes back.
            if (accounts.Any(account => HasPayment(account) && account.ClientAccountTypeCode != "400" && account.PaymentArrangementID == 0))
            {
                // Paging works the same way as in GetAccountSummaries.
                var recordStartNumber = 1;

                ResponseModel<GetAccountBalanceSummariesResponseModel> response;
                do
                {
                    var httpResponse = await ActionsServiceClient.GetAccountBalanceSummaries(recordStartNumber);
                    _serverTime = httpResponse.GetHeaderDateConvertedToCanberraTime();
                    response = await httpResponse.DeserializeAndValidateResponseModel<GetAccountBalanceSummariesResponseModel>();

                    if (response.Response == null)
                    {
                        break;
                    }

                    results.AddRange(response.Response.AccountBalanceSummaryDetails);
                    recordStartNumber += response.Response.ControlRecordsCount ?? 0;

                } while (recordStartNumber <= response.Response.Pagination.RecordTotalCount);
            }

            return results;
        }

        /// <summary>
        /// Gets role list summaries for client account
        /// </summary>
        /// <returns>The role list summaries.</returns>
        public async Task<List<GetRoleListSummaryResponseModel>> GetRoleListSummaries(List<AccountSummaryDetailModel> accounts)
        {
            var results = new List<GetRoleListSummaryResponseModel>();

            // Only type "400" accounts have role summaries. The query is deferred and is evaluated
            // by both Any and the foreach below.
            var accountsWithRoles = accounts
                .Where(account => account.ClientAccountTypeCode == "400");

            if (accountsWithRoles.Any())
            {
                // One request per account is started before any is awaited, so the calls run at
                // the same time.
                var tasks = new List<Task<HttpResponseMessage>>();

                foreach (var account in accountsWithRoles)
                {
                    tasks.Add(ActionsServiceClient.GetRoleSummaries(account.ClientAccountID));
                }

                // If any request fails, WhenAll throws and none of the results are returned.
                await Task.WhenAll(tasks);

                // Tasks are read in the order they were started, so the results line up with the
                // order of accountsWithRoles. Every task is already complete here, so Result does
                // not block.
                foreach (var responseTask in tasks)
                {
                    var response = responseTask.Result;
                    var report = await response.DeserializeAndValidateResponseModel<GetRoleListSummaryResponseModel>();
                    // Unlike the other fetches, the time is taken after deserializing, so
                    // _serverTime ends up holding the Date header of the last account's response.
                    _serverTime = response.GetHeaderDateConvertedToCanberraTime();
                    results.Add(report.Response);
                }
            }

            return results;
        }

        /// <summary>
        /// Merges four selections of lodgments into one list, joins it to accountSummaries by
        /// account ID and sorts it. The caller's accountSummaries list is changed: placeholder
        /// accounts may be appended to it. If lodgments is empty, or if nothing is selected, the
        /// result is an empty list.
        /// </summary>
        public List<LodgmentItem> GetLodgments(
            CodesTable accountTypes, 
            List<AccountSummaryDetailModel> accountSummaries, 
            List<LodgmentListDetailModel> lodgments)
        {
            if (lodgments.Any())
            {
                var lodgmentFromDetails = new List<LodgmentListDetailModel>();
                // Used by step 2. It is computed from _serverTime, so it depends on a fetch having
                // run.
                var currentFinancialYear = _serverTime.FinancialYear();

                // 1. Collect overdue tax returns, one per financial year

                var overdueUnpreparedLodgments =
                    lodgments.Where(x =>
                    {
                        // Step 1 keeps income tax accounts whose form is one of the two individual
                        // return types and whose period ended before the server's date.
                        if (x.ClientAccountTypeCode == Values.AccountTypeCodes.IncomeTax)
                        {
                            return (x.FormTypeCode == Values.FormTypeCodes.TaxReturnIndividuals || x.FormTypeCode == Values.FormTypeCodes.GenericIndividualTaxReturn) &&
                                x.AccountPeriodEndDate.ToDateTime() < _serverTime.Date;
                        }

                        return false;
                    })
                    .GroupBy(x => x.AccountPeriodEndDate.ToDateTime().FinancialYear());

                // Within each financial year group, the first lodgment that is not cancelled wins,
                // and otherwise the first one. For example, if a group holds a cancelled return
                // followed by a draft, the draft is kept.
                foreach (var lodgmentGroup in overdueUnpreparedLodgments)
                {
                    var selectedLodgment = lodgmentGroup.FirstOrDefault(x => x.FormStatusCode != Values.FormStatusCodes.Cancelled);

                    if (selectedLodgment == null)
                    {
                        selectedLodgment = lodgmentGroup.FirstOrDefault();
                    }

                    if (selectedLodgment != null)
                    {
                        lodgmentFromDetails.Add(selectedLodgment);
                    }
                }

                // 2. Collect overdue lodgments from the past 3 financial years

                var overdueCurrentYearLodgments =
                    lodgments.Where(x =>
                    {
                        // Step 2 keeps taxable payments annual report roles on administrative
                        // reporting accounts whose period has ended. If the current financial year
                        // is N, periods ending in financial years N-3 through N pass the
                        // difference test.
                        if (x.ClientAccountTypeCode == Values.AccountTypeCodes.AdministrativeReporting && x.RoleTypeCode == Values.RoleTypeCodes.TaxablePaymentsAnnualReport && x.AccountPeriodEndDate.ToDateTime() < _serverTime.Date)
                        {
                            return currentFinancialYear - x.AccountPeriodEndDate.ToDateTime().FinancialYear() <= 3;
                        }

                        return false;
                    })
                    .DistinctBy(x => $"{x.AccountPeriodBeginDate.ToDateTime():MMM yyyy} - {x.AccountPeriodEndDate.ToDateTime():MMM yyyy}");

                // AddRange and the foreach below each evaluate the deferred query. Both see the
                // same input, so they yield the same lodgments.
                lodgmentFromDetails.AddRange(overdueCurrentYearLodgments);

                // Ensure the role account is in the Account Summaries
                foreach (var lodgment in overdueCurrentYearLodgments)
                {
                    // The join at the end drops lodgments that have no matching account, so an
                    // administrative reporting account with this ID is added when it is missing.
                    // The placeholder has no balance, so HasPayment rejects it and it adds no
                    // payment item. A null sequence number becomes 0.
                    if (!accountSummaries.Any(x => x.ClientAccountID == lodgment.ClientAccountId && x.ClientAccountTypeCode == Values.AccountTypeCodes.AdministrativeReporting.ToString()))
                    {
                        accountSummaries.Add(new AccountSummaryDetailModel
                        {
                            ClientAccountID = lodgment.ClientAccountId,
                            ClientAccountTypeCode = Values.AccountTypeCodes.AdministrativeReporting.ToString(),
                            AccountingTreatmentTypeConcatenateName = string.Empty,
                            ClientAccountSequenceNumber = lodgment.ClientAccountSequenceNumber ?? default(int)
                        });
                    }
                }

                // 3. Collect account type 6 and 55 lodgments, excluding form statuses 110 to 112

                var noticeLodgments = lodgments.Where(x =>
                {
                    // Step 3 keeps activity statement and excise duty lodgments of any date,
                    // unless their status is processed, suspended or cancelled.
                    if (x.ClientAccountTypeCode == Values.AccountTypeCodes.ActivityStatement || x.ClientAccountTypeCode == Values.AccountTypeCodes.ExciseDuty)
                    {
                        return x.FormStatusCode != Values.FormStatusCodes.Processed && x.FormStatusCode != Values.FormStatusCodes.Suspended && x.FormStatusCode != Values.FormStatusCodes.Cancelled;
                    }

                    return false;
                });

                lodgmentFromDetails.AddRange(noticeLodgments);

                // 4. Collect overdue account type 145 and 45 lodgments

                var overduePriorYearLodgments = lodgments.Where(x =>
                {
                    // Step 4 keeps fringe benefits tax and GST joint venture lodgments whose
                    // period has ended, whatever their status.
                    if (x.ClientAccountTypeCode == Values.AccountTypeCodes.FringeBenefitsTax || x.ClientAccountTypeCode == Values.AccountTypeCodes.GSTJointVenture)
                    {
                        return x.AccountPeriodEndDate.ToDateTime() < _serverTime.Date;
                    }

                    return false;
                });

                lodgmentFromDetails.AddRange(overduePriorYearLodgments);

                if (lodgmentFromDetails.Any())
                {
                    // An inner join: a lodgment with no matching account is dropped, and a
                    // lodgment whose ID matches several summaries produces one item per match.
                    // Items whose form CreateLodgment did not label have no Description and are
                    // filtered out. The list is sorted by latest due date first, and the account
                    // type priority breaks ties.
                    var lodgmentItems = lodgmentFromDetails
                        .Join(accountSummaries, 
                              lodgment => lodgment.ClientAccountId, 
                              account => account.ClientAccountID, 
                              (lodgment, account) => CreateLodgment(accountTypes, lodgment, account))
                        .Where(x => !string.IsNullOrWhiteSpace(x.Description))
                        .OrderByDescending(item => item.LodgmentDueDate.Date)
                        .ThenBy(item => GetAccountTypePriority(item))
                        .ToList();

                    return lodgmentItems;
                }
            }

            return new List<LodgmentItem>();
        }

        /// <summary>
        /// A lower number sorts earlier among items that share a due date. Types 140 and 6 come
        /// before every unlisted type, which gets 3, and types 145, 250 and 55 come after them in
        /// that order. For example, on the same due date a type 6 item is listed before a type 55
        /// item.
        /// </summary>
        private int GetAccountTypePriority(LodgmentItem item)
        {
            switch (item.AccountTypeCode)
            {
                case 140:
                    return 1;
                case 6:
                    return 2;
                case 145:
                    return 4;
                case 250:
                    return 5;
                case 55:
                    return 6;
            }

            return 3;
        }

        /// <summary>
        /// Copies the lodgment into a LodgmentItem, turning null codes and IDs into 0. The account
        /// name comes from the matched account summary.
        /// </summary>
        private LodgmentItem CreateLodgment(CodesTable accountsCodeTable, LodgmentListDetailModel lodgment, AccountSummaryDetailModel accountSummary)
        {
            var startPeriod = lodgment.AccountPeriodBeginDate.ToDateTime();
            var endPeriod = lodgment.AccountPeriodEndDate.ToDateTime();
            var formId = lodgment.FdfFormId ?? default(int);
            var formTypeCode = lodgment.FormTypeCode ?? default(int);
            var dueDate = lodgment.AccountPeriodCurrentLodgmentDueDate.ToDateTime();
            var paymentDueDate = lodgment.AccountPeriodCurrentPaymentDueDate.ToDateTime();

            // TPAR items are never marked overdue. Other items are overdue once the server's date
            // is later than the due date. FBT items get CanLodge false, and GetLodgmentLink also
            // gives them an empty link.
            var lodgmentItem = new LodgmentItem
            {
                AccountId = lodgment.ClientAccountId,
                AccountTypeCode = lodgment.ClientAccountTypeCode ?? default(int),
                AccountName = accountSummary.GetAccountName(accountsCodeTable, encloseInQuotes: false),
                AccountPeriod = $"{startPeriod:MMM yyyy} - {endPeriod:MMM yyyy}".Replace(".", ""/*Remove subbed period on May strings*/),
                AccountPeriodBeginDate = startPeriod,
                AccountPeriodEndDate = endPeriod,
                FormId = formId,
                FormTypeCode = formTypeCode,
                FormStatusCode = lodgment.FormStatusCode ?? default(int),
                FormTransactionId = lodgment.FormTransactionId ?? default(int),
                LodgmentDueDate = dueDate,
                PaymentDueDate = paymentDueDate,
                DueDate = dueDate.ToFormattedDateTime(DateTimeFormat.Date),
                IsOverdue = formTypeCode != Values.FormTypeCodes.TaxablePaymentsAnnualReport && _serverTime.Date > dueDate.Date,
                CanLodge = formTypeCode != Values.FormTypeCodes.FBTReturn
            };

            // Only the form types and activity statement form IDs listed here get a FormType and
            // Description. Any other value leaves Description unset, so GetLodgments drops the
            // item.
            switch (formTypeCode)
            {
                case Values.FormTypeCodes.TaxReturnIndividuals:
                case Values.FormTypeCodes.GenericIndividualTaxReturn:
                    lodgmentItem.FormType = "Tax Return";
                    lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} Tax return";
                    break;

                case Values.FormTypeCodes.TaxablePaymentsAnnualReport:
                    lodgmentItem.FormType = "Taxable Payments Annual report";
                    lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} Taxable payments annual report";
                    break;

                case Values.FormTypeCodes.FBTReturn:
                    lodgmentItem.FormType = "Fringe Benefits Tax Return";
                    lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} Fringe benefits tax return";
                    break;

                case Values.FormTypeCodes.ExciseDutyReturn:
                    lodgmentItem.FormType = "Excise Return";
                    // The excise period is replaced before the Description is built, so the
                    // description uses the excise-specific format.
                    lodgmentItem.AccountPeriod = GetExciseLodgmentPeriod(lodgmentItem.AccountPeriodBeginDate, lodgmentItem.AccountPeriodEndDate);
                    lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} Excise return";
                    break;

                case Values.FormTypeCodes.ActivityStatement:
                    switch (formId)
                    {
                        case Values.ActivityStatementFormIds.FormA:
                        case Values.ActivityStatementFormIds.FormC:
                        case Values.ActivityStatementFormIds.FormD:
                        case Values.ActivityStatementFormIds.FormF:
                        case Values.ActivityStatementFormIds.FormG:
                        case Values.ActivityStatementFormIds.FormU:
                        case Values.ActivityStatementFormIds.FormV:
                        case Values.ActivityStatementFormIds.FormW:
                        case Values.ActivityStatementFormIds.FormX:
                        case Values.ActivityStatementFormIds.FormY:
                            lodgmentItem.FormType = "Business Activity Statement";
                            lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} Business activity statement";
                            break;
                        case Values.ActivityStatementFormIds.FormB:
                        case Values.ActivityStatementFormIds.FormR:
                            lodgmentItem.FormType = "PAYG Instalment Notice";
                            lodgmentItem.Description = $"PAYG instalment notice {lodgmentItem.AccountPeriod}";
                            break;
                        case Values.ActivityStatementFormIds.FormI:
                        case Values.ActivityStatementFormIds.FormJ:
                            lodgmentItem.FormType = "Instalment Activity Statement";
                            lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} Instalment activity statement";
                            break;
                        case Values.ActivityStatementFormIds.FormN:
                            lodgmentItem.FormType = "PAYG Instalment Notice";
                            // This form shows only the year of the period end, not the month
                            // range.
                            lodgmentItem.Description = $"{endPeriod:yyyy} PAYG instalment notice";
                            break;
                        case Values.ActivityStatementFormIds.FormP:
                        case Values.ActivityStatementFormIds.FormZ:
                            lodgmentItem.FormType = "Annual GST Return";
                            lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} Annual GST return";
                            break;
                        case Values.ActivityStatementFormIds.FormS:
                            lodgmentItem.FormType = "GST Instalment Notice";
                            lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} GST instalment notice";
                            break;
                        case Values.ActivityStatementFormIds.FormT:
                            lodgmentItem.FormType = "GST & PAYG Instalment Notice";
                            lodgmentItem.Description = $"{lodgmentItem.AccountPeriod} GST & PAYG instalment notice";
                            break;
                    }
                    break;
            }

            // The action and availability depend on the status and form type just copied into the
            // item.
            UpdateLodgment(lodgmentItem);

            return lodgmentItem;
        }

        /// <summary>
        /// Draft lodgments resume. Individual tax returns for the year TaxTimeLifecycleManager is
        /// handling follow the remote feature status: UpdateRequired makes them unavailable,
        /// Disabled sends them to Lodge, and any other status sends them to Prepare. Everything
        /// else goes to Lodge and is available.
        /// </summary>
        private void UpdateLodgment(LodgmentItem lodgment)
        {
            if (lodgment.FormStatusCode == Values.FormStatusCodes.Draft)
            {
                lodgment.Action = MyTaxMode.Resume;
                lodgment.IsAvailable = true;
            }
            else if (lodgment.AccountPeriodEndDate.FinancialYear() == TaxTimeLifecycleManager.FinancialYear &&
                     (lodgment.FormTypeCode == Values.FormTypeCodes.TaxReturnIndividuals || lodgment.FormTypeCode == Values.FormTypeCodes.GenericIndividualTaxReturn))
            {
                var status = RemoteConfigurationManager.GetFeatureStatus(RemoteConfigurationFeature.TaxTimeLifeCycle);

                lodgment.IsAvailable = status != RemoteConfigurationFeatureStatus.UpdateRequired;

                if (status == RemoteConfigurationFeatureStatus.Disabled)
                {
                    lodgment.Action = MyTaxMode.Lodge;
                }
                else
                {
                    lodgment.Action = MyTaxMode.Prepare;
                }
            }
            else
            {
                lodgment.Action = MyTaxMode.Lodge;
                lodgment.IsAvailable = true;
            }

            // Only the Prepare action stays inside the app. Every other action is marked as
            // navigating externally.
            lodgment.HasExternalNavigation = lodgment.Action != MyTaxMode.Prepare;
        }

        /// <summary>
        /// Re-runs UpdateLodgment for individual tax return items only, for example after the
        /// remote feature status changes. Each update is posted to the main thread, so the fields
        /// may change after this method returns.
        /// </summary>
        public void UpdateLodgments(IEnumerable<LodgmentItem> lodgments)
        {
            foreach (var lodgment in lodgments)
            {
                if (lodgment.FormTypeCode == Values.FormTypeCodes.TaxReturnIndividuals || 
                    lodgment.FormTypeCode == Values.FormTypeCodes.GenericIndividualTaxReturn)
                {
                    ServiceUtilities.MainThread.BeginInvokeOnMainThread(() => UpdateLodgment(lodgment));
                }
            }
        }

        /// <summary>
        /// Form types not listed here, FBT among them, get an empty string.
        /// </summary>
        public string GetLodgmentLink(LodgmentItem lodgment)
        {
            switch (lodgment.FormTypeCode)
            {
                case Values.FormTypeCodes.TaxReturnIndividuals:
                case Values.FormTypeCodes.GenericIndividualTaxReturn:
                    return CreateMyTaxLink(lodgment);
                case Values.FormTypeCodes.TaxablePaymentsAnnualReport:
                    return Common.Links.PRIBEZA.OnlineServices.TaxablePaymentsAnnualReport;
                case Values.FormTypeCodes.ActivityStatement:
                    return CreateActivityStatementLink(lodgment);
                case Values.FormTypeCodes.ExciseDutyReturn:
                    return CreateExciseReturnLink(lodgment);
                default:
                    return string.Empty;
            }            
        }

        /// <summary>
        /// Returns the TaxTimeLifecycleManagerLink marker instead of a URL when the return belongs
        /// to the lifecycle year, is not a draft, and the feature is not disabled. An
        /// UpdateRequired status still takes this branch, although UpdateLodgment marks such items
        /// unavailable.
        /// </summary>
        private string CreateMyTaxLink(LodgmentItem lodgment)
        {
            if (lodgment.AccountPeriodEndDate.FinancialYear() == TaxTimeLifecycleManager.FinancialYear && 
                lodgment.FormStatusCode != Values.FormStatusCodes.Draft && 
                RemoteConfigurationManager.GetFeatureStatus(RemoteConfigurationFeature.TaxTimeLifeCycle) != RemoteConfigurationFeatureStatus.Disabled)
            {
                return ActionsManager.TaxTimeLifecycleManagerLink;
            }
            else if (lodgment.AccountPeriodEndDate < new DateTime(2014, 6, 30))
            {
                return Common.Links.PRIBEZA.OnlineServices.CreateMyTaxLink(lodgment.AccountPeriodEndDate.Year);
            }
            else
            {
                // Otherwise the mode follows the status: a draft resumes and anything else
                // prepares.
                var mode = lodgment.FormStatusCode == Values.FormStatusCodes.Draft ? MyTaxMode.Resume : MyTaxMode.Prepare;
                return Common.Links.PRIBEZA.OnlineServices.CreateMyTaxLink(lodgment.AccountPeriodEndDate.Year, mode);
            }
        }

        /// <summary>
        /// Both link builders receive the lodgment and payment due dates as ISO dates. The form ID
        /// alone decides which builder is used.
        /// </summary>
        private string CreateActivityStatementLink(LodgmentItem lodgment)
        {
            var lodgementByDate = lodgment.LodgmentDueDate.ToFormattedDateTime(DateTimeFormat.ISODate);
            var paymentByDate = lodgment.PaymentDueDate.ToFormattedDateTime(DateTimeFormat.ISODate);

            if (_activityStatementInstalmentFormIds.Any(id => id == lodgment.FormId))
            {
                return Common.Links.PRIBEZA.OnlineServices.CreateActivityStatementInstalmentLink(lodgment.AccountTypeCode,
                                                                                              lodgment.AccountId,
                                                                                              lodgment.FormTransactionId,
                                                                                              lodgementByDate,
                                                                                              paymentByDate);
            }
            else
            {
                return Common.Links.PRIBEZA.OnlineServices.CreateActivityStatementLodgmentLink(lodgment.AccountTypeCode,
                                                                                            lodgment.AccountId,
                                                                                            lodgment.FormTransactionId,
                                                                                            lodgementByDate,
                                                                                            paymentByDate);
            }
        }

        /// <summary>
        /// A draft resumes its existing form by transaction ID. Any other status starts a new
        /// lodgment for the same period.
        /// </summary>
        private string CreateExciseReturnLink(LodgmentItem lodgment)
        {
            var startPeriod = lodgment.AccountPeriodBeginDate.ToFormattedDateTime(DateTimeFormat.ISODate);
            var endPeriod = lodgment.AccountPeriodEndDate.ToFormattedDateTime(DateTimeFormat.ISODate);

            if (lodgment.FormStatusCode == Values.FormStatusCodes.Draft)
            {
                return Common.Links.PRIBEZA.OnlineServices.CreateResumeExciseLodgmentLink(lodgment.AccountId, startPeriod, endPeriod, lodgment.FormTransactionId);
            }
            else
            {
                return Common.Links.PRIBEZA.OnlineServices.CreatePrepareExciseLodgmentLink(lodgment.AccountId, startPeriod, endPeriod);
            }
        }

        /// <summary>
        /// The length of the period decides the label. More than 31 days gives a month-year range,
        /// from 8 to 31 days gives the start month only, and 7 days or fewer gives a full day
        /// range. For example, a 1st-to-30th period spans 29 days, so it shows just the month. A
        /// 1st-to-7th period spans 6 days, so it shows both full dates.
        /// </summary>
        private string GetExciseLodgmentPeriod(DateTime startDate, DateTime endDate)
        {
            // The span is end minus start, so a period running from the 1st to the 31st counts as
            // 30 days.
            var period = endDate - startDate;
            string formattedPeriod;

            if (period.TotalDays > 31)
            {
                formattedPeriod = $"{startDate:MMM yyyy} - {endDate:MMM yyyy}";
            }
            else if (period.TotalDays > 7)
            {
                formattedPeriod = $"{startDate:MMM yyyy}";
            }
            else
            {
                formattedPeriod = $"{startDate:dd MMM yyyy} - {endDate:dd MMM yyyy}";
            }

            return formattedPeriod.Replace(".", ""/*Remove subbed period on May strings*/);
        }

        /// <summary>
        /// Combines account payments and role payments into one list sorted by amount due, largest
        /// first. When the balance list is omitted, no account payment is marked overdue.
        /// </summary>
        public List<PaymentItem> GetPayments(
            CodesTable accountTypes,
            List<AccountSummaryDetailModel> accountSummaries,
            List<GetRoleListSummaryResponseModel> roleListSummaries,
            List<AccountBalanceSummaryDetailsModel> accountBalanceSummaries = null)
        {
            var payments = new List<PaymentItem>();

            if (accountSummaries != null)
            {
                var accountPayments = GetPayments(accountTypes, accountSummaries, accountBalanceSummaries);
                payments.AddRange(accountPayments);
            }

            if (roleListSummaries != null)
            {
                var rolePayments = GetPayments(accountSummaries, roleListSummaries);
                payments.AddRange(rolePayments);
            }

            return payments.OrderByDescending(x => x.AmountDue).ToList();
        }

        private IEnumerable<PaymentItem> GetPayments(CodesTable accountTypes, List<AccountSummaryDetailModel> accountSummaries, List<AccountBalanceSummaryDetailsModel> accountBalanceSummaries)
        {
            // Category "T" accounts with a negative balance count as being in credit. If any such
            // account exists, every category "T" payment links to the general tax accounts page
            // instead of its own payment link.
            var hasTaxAccountInCredit = accountSummaries.Any(account =>
                                                             account.ClientAccountTypeCategoryCode == "T" &&
                                                             account.ClientAccountCurrentBalanceAmount < decimal.Zero);

            // Balances are indexed by account ID; duplicate IDs make ToDictionary throw.
            var accountBalances = accountBalanceSummaries?.ToDictionary(x => x.ClientAccountId);

            // The query is deferred and runs when the caller's AddRange enumerates it.
            return accountSummaries.Where(account => HasPayment(account))
                .Select(account =>
                {
                    var isOverdue = false;

                    // An account is overdue only when its PaymentArrangementID is 0 (null does not
                    // count), a balance entry exists for it, and its due and payable amount is
                    // above zero. For example, an amount of 25 marks it overdue, while a null
                    // amount counts as 0 and does not.
                    if (account.PaymentArrangementID == 0
                        && accountBalances != null
                        && accountBalances.TryGetValue(account.ClientAccountID, out AccountBalanceSummaryDetailsModel accountBalance))
                    {
                        isOverdue = accountBalance.ClientAccountDueAndPayableAmount.GetValueOrDefault() > decimal.Zero;
                    }

                    string link;

                    if (hasTaxAccountInCredit && account.ClientAccountTypeCategoryCode == "T")
                    {
                        link = Common.Links.PRIBEZA.OnlineServices.TaxAccounts;
                    }
                    else
                    {
                        link = Common.Links.PRIBEZA.OnlineServices.CreateAccountPaymentLink(account.ClientAccountTypeCode, account.ClientAccountID);
                    }

                    // A null arrangement ID becomes 0, which also sets HasPaymentArrangement to
                    // false.
                    var paymentArrangementId = account.PaymentArrangementID ?? default(long);

                    return new PaymentItem
                    {
                        AccountId = account.ClientAccountID,
                        AccountTypeCode = account.ClientAccountTypeCode,
                        AccountTypeDescription = accountTypes.Get(account.ClientAccountTypeCode),
                        AccountName = account.GetAccountName(accountTypes),
                        AmountDue = account.ClientAccountCurrentBalanceAmount ?? 0M,
                        IsOverdue = isOverdue,
                        PaymentArrangementId = paymentArrangementId,
                        HasPaymentArrangement = paymentArrangementId != 0L,
                        PaymentLink = link
                    };
                });
        }

        /// <summary>
        /// An account shows a payment only when all four checks pass. For example, type "400" with
        /// a balance of 10 and no accounting treatment name passes. A type code that does not parse
        /// as an integer fails, and so does a zero or null balance.
        /// </summary>
        private bool HasPayment(AccountSummaryDetailModel account)
        {
            if ((account.ClientAccountCurrentBalanceAmount ?? default(decimal)) <= 0M)
            {
                return false;
            }

            if (!string.IsNullOrWhiteSpace(account.AccountingTreatmentTypeConcatenateName))
            {
                return false;
            }

            if (!int.TryParse(account.ClientAccountTypeCode, out int accountTypeCode))
            {
                return false;
            }

            if (!_paymentAccountTypeCodes.Contains(accountTypeCode))
            {
                return false;
            }

            return true;
        }

        private IEnumerable<PaymentItem> GetPayments(List<AccountSummaryDetailModel> accountSummaries, List<GetRoleListSummaryResponseModel> roleListSummaries)
        {
            // Each role summary is joined to its account by ID. Each role whose effective end date
            // is after the server's date and whose balance is positive becomes one item. A null
            // end date becomes DateTime's default value and never passes.
            return roleListSummaries
                .Join(accountSummaries, roleList => roleList.ClientAccountID, account => account.ClientAccountID, (roleList, account) => new { RoleList = roleList, AccountSummary = account })
                .SelectMany(type => type.RoleList.RoleListDetails
                                        .Where(role => role.ClientRolePeriodEffectiveEndDate.GetValueOrDefault() > _serverTime.Date && role.CurrentBalanceAmount.GetValueOrDefault() > decimal.Zero)
                                        .Select(
                                            role =>
                                            {
                                                // The arrangement comes from the parent account, so
                                                // every role item on one account shares it. Role
                                                // items are created with IsOverdue false.
                                                var arrangementId = type.AccountSummary.PaymentArrangementID ?? default(long);

                                                return new PaymentItem
                                                {
                                                    AccountId = type.AccountSummary.ClientAccountID,
                                                    AccountTypeCode = type.AccountSummary.ClientAccountTypeCode,
                                                    AccountTypeDescription = role.ClientRoleName,
                                                    AccountName = role.ClientRoleName,
                                                    AmountDue = role.CurrentBalanceAmount.GetValueOrDefault(),
                                                    IsOverdue = false,
                                                    PaymentArrangementId = arrangementId,
                                                    HasPaymentArrangement = arrangementId != 0L,
                                                    PaymentLink = Common.Links.PRIBEZA.OnlineServices.CreateRolePaymentLink(role.ClientRoleTypeCode, type.AccountSummary.ClientAccountID)
                                                };
                                            }));
        }

        /// <summary>
        /// Updates PaymentItems with information from the GetAccountBalanceSummaries service as appropriate.
        /// </summary>
        /// <param name="accountBalanceSummaries"></param>
        public void UpdatePayments(IEnumerable<PaymentItem> payments, List<AccountBalanceSummaryDetailsModel> accountBalanceSummaries)
        {
            // Recomputes IsOverdue from fresh balances with the same rule GetPayments uses, and
            // clears it when the rule does not apply or no balances are given. It runs on every
            // item, role items included, so a role item can become overdue here if its account has
            // a balance entry.
            var accountBalances = accountBalanceSummaries?.ToDictionary(x => x.ClientAccountId);

            foreach (var payment in payments)
            {
                if (payment.PaymentArrangementId == 0 && accountBalances != null && accountBalances.TryGetValue(payment.AccountId, out AccountBalanceSummaryDetailsModel accountBalance))
                {
                    payment.IsOverdue = accountBalance.ClientAccountDueAndPayableAmount.GetValueOrDefault() > decimal.Zero;
                }
                else
                {
                    payment.IsOverdue = false;
                }
            }
        }

        /// <summary>
        /// Activity statement form IDs that CreateActivityStatementLink sends to the instalment
        /// link instead of the lodgment link.
        /// </summary>
        private readonly List<int> _activityStatementInstalmentFormIds = new List<int>
        {
            1002,
            1014,
            1018,
            1019,
            1020
        };

        /// <summary>
        /// Account type codes that HasPayment accepts. It includes 400, so role-type accounts can
        /// yield account payments even though they do not trigger the balance fetch.
        /// </summary>
        private readonly List<int> _paymentAccountTypeCodes = new List<int>
        {
            6,
            17,
            18,
            45,
            55,
            65,
            69,
            87,
            88,
            86,
            130,
            140,
            145,
            152,
            153,
            154,
            210,
            220,
            225,
            226,
            227,
            228,
            229,
            230,
            250,
            270,
            277,
            400,
            405,
            406,
            502,
            505,
            510,
            524
        };
    }
}
