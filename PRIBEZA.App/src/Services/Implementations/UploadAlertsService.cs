/*
 * Picks the GST alert for a financial year from checks on that year's records. It works out the
 * GST registration date ranges, asks the income and expense managers whether GST amounts fall
 * inside them and whether GST income falls outside them, then matches the two resulting flags
 * against a small rule table. A match yields the message for that rule's id; when neither flag is
 * set, no rule matches and the result is null.
 */
using System.Collections.Generic;
using System.Linq;

using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Services.Implementations
{
    public class UploadAlertsService : IUploadAlertsService
    {
        public Message GetFinancialYearGstRegistrationAmountsAlert(
            int financialYear,
            bool registeredWholeFinancialYear,
            IEnumerable<DateRangeModel> gstRegistrationPeriods)
        {
            // Formats the id as MSG plus a four-digit zero-padded number, so 12 becomes MSG0012.
            const string MessageIdDescriptionFormat = "MSG{0:0000}";

            // Rules for each message are in the order
            // 1. HasIncomeOrExpensesWithGstWhileRegistered
            // 2. HasIncomeWithGstWhileNotRegistered
            // 3. MessageId
            var gstMessageDisplayRules = new[]
            {
                new GstMessageDisplayRule(true, false, string.Format(MessageIdDescriptionFormat, 12)),
                new GstMessageDisplayRule(false, true, string.Format(MessageIdDescriptionFormat, 13)),
                new GstMessageDisplayRule(true, true, string.Format(MessageIdDescriptionFormat, 14))
            };

            // When registered the entire Financial Year, consider the registered date range to be the entire Financial Year,
            // otherwise use the list of registration periods
            List<DateRangeModel> gstRegistrationDateRanges = null;
            // Registration for the whole year replaces any supplied periods with one range from
            // the year's start date to its end date.
            if (registeredWholeFinancialYear)
            {
                gstRegistrationDateRanges = new List<DateRangeModel> { new DateRangeModel(financialYear.GetStartOfFinancialYearDateTime(), financialYear.GetEndOfFinancialYearDateTime()) };
            }
            else
            {
                // When the periods are null or empty, the ranges stay null, and that null is what
                // the managers receive.
                if (gstRegistrationPeriods != null && gstRegistrationPeriods.Any())
                {
                    gstRegistrationDateRanges = gstRegistrationPeriods.ToList();
                }
            }

            // All three checks share the same ranges, so inside and outside registration are
            // judged against one definition.
            var hasIncomeWithGstInsideGstRegistrationPeriods = GeneralIncomeManager.Instance.HasIncomeWithGstInsideGstRegistrationPeriods(financialYear, gstRegistrationDateRanges);
            var hasIncomeWithGstWhileNotRegistered = GeneralIncomeManager.Instance.HasIncomeWithGstOutsideGstRegistrationPeriods(financialYear, gstRegistrationDateRanges);
            var hasExpensesWithGstInsideGstRegistrationPeriods = GeneralExpenseManager.Instance.HasExpensesWithGstInsideGstRegistrationPeriods(financialYear, gstRegistrationDateRanges);

            // GST on either income or expenses inside registration counts as one flag; only income
            // is checked outside registration.
            var hasIncomeOrExpensesWithGstWhileRegistered = hasIncomeWithGstInsideGstRegistrationPeriods || hasExpensesWithGstInsideGstRegistrationPeriods;

            // Both flags must match exactly. Registered-only gives MSG0012, unregistered-only
            // gives MSG0013, and both give MSG0014. With neither flag set there is no rule, so
            // FirstOrDefault returns null.
            var gstMessageRule = gstMessageDisplayRules.FirstOrDefault(r => r.HasIncomeOrExpensesWithGstWhileRegistered == hasIncomeOrExpensesWithGstWhileRegistered && r.HasIncomeWithGstWhileNotRegistered == hasIncomeWithGstWhileNotRegistered);
            if (gstMessageRule == null)
            {
                return null;
            }

            return gstMessageRule.MessageId.GetMessageById();
        }

        /// <summary>
        /// Pairs the two flag values with the message id shown when both match.
        /// </summary>
        private class GstMessageDisplayRule
        {
            public bool HasIncomeOrExpensesWithGstWhileRegistered { get; set; }
            public bool HasIncomeWithGstWhileNotRegistered { get; set; }
            public string MessageId { get; set; }

            public GstMessageDisplayRule(bool hasIncomeOrExpensesWithGstWhileRegistered, bool hasIncomeWithGstWhileNotRegistered, string messageId)
            {
                HasIncomeOrExpensesWithGstWhileRegistered = hasIncomeOrExpensesWithGstWhileRegistered;
                HasIncomeWithGstWhileNotRegistered = hasIncomeWithGstWhileNotRegistered;
                MessageId = messageId;
            }
        }
    }
}
