/*
 * Holds the payment-method reference table and translates between PaymentMethod values and their
 * visible descriptions. Both lookups filter the same PaymentMethods list, by code or by visible
 * description plus an inclusive validity window around the target date, and take the first match.
 * IncomePaymentMethods is a separate fixed array of six enum members that does not read the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.Managers.Deductions
{
    public static class PaymentMethodManager
    {
        /// <summary>
        /// Code 0 is a placeholder prompt rather than a real method, and it is also the code the
        /// reverse lookup falls back to when nothing matches. Every entry runs from
        /// DateTime.MinValue to DateTime.MaxValue, so any target date passes the date filter.
        /// </summary>
        public static List<RefData> PaymentMethods = new List<RefData>
        {
            new RefData
            {
                ReferenceCode = 0,
                VisibleDescription = "Select a payment method",
                AlternateDescription = "",
                SystemsDescription = "Default",
                ValidFromDate = DateTime.MinValue,
                ValidToDate = DateTime.MaxValue
            },
            new RefData
            {
                ReferenceCode = 1,
                VisibleDescription = "Bank transfer",
                AlternateDescription = "Transfer",
                SystemsDescription = "Transfer",
                ValidFromDate = DateTime.MinValue,
                ValidToDate = DateTime.MaxValue
            },
            new RefData
            {
                ReferenceCode = 2,
                VisibleDescription = "Online payment",
                AlternateDescription = "Online payment",
                SystemsDescription = "OnlinePayment",
                ValidFromDate = DateTime.MinValue,
                ValidToDate = DateTime.MaxValue
            },
            new RefData
            {
                ReferenceCode = 3,
                VisibleDescription = "Cash",
                AlternateDescription = "Cash",
                SystemsDescription = "Cash",
                ValidFromDate = DateTime.MinValue,
                ValidToDate = DateTime.MaxValue
            },
            new RefData
            {
                ReferenceCode = 4,
                VisibleDescription = "Debit/credit card",
                AlternateDescription = "Card",
                SystemsDescription = "Card",
                ValidFromDate = DateTime.MinValue,
                ValidToDate = DateTime.MaxValue
            },
            new RefData
            {
                ReferenceCode = 5,
                VisibleDescription = "Cheque",
                AlternateDescription = "Cheque",
                SystemsDescription = "Cheque",
                ValidFromDate = DateTime.MinValue,
                ValidToDate = DateTime.MaxValue
            },
            new RefData
            {
                ReferenceCode = 6,
                VisibleDescription = "Not listed",
                AlternateDescription = "Not listed",
                SystemsDescription = "NotListed",
                ValidFromDate = DateTime.MinValue,
                ValidToDate = DateTime.MaxValue
            }
        };

        public static PaymentMethod[] IncomePaymentMethods = new[]
        {
            PaymentMethod.Transfer,
            PaymentMethod.OnlinePayment,
            PaymentMethod.Cash,
            PaymentMethod.Card,
            PaymentMethod.Cheque,
            PaymentMethod.NotListed
        };
        
        /// <summary>
        /// The enum is cast to int and compared with ReferenceCode, so this relies on each member's
        /// numeric value equalling a code in the table. It returns null when no entry matches, for
        /// example for (PaymentMethod)7.
        /// </summary>
        public static string MapPaymentMethodToDescriptionString(this PaymentMethod paymentMethod, DateTime targetDate)
        {
            return PaymentMethods
                .Where(x => x.ReferenceCode == (int) paymentMethod && x.ValidFromDate <= targetDate && x.ValidToDate >= targetDate)
                .Select(x => x.VisibleDescription)
                .FirstOrDefault();
        }

        /// <summary>
        /// string.Equals makes matching exact and case-sensitive. "Cash" gives 3, but "cash" or an
        /// AlternateDescription such as "Card" gives the int default 0, which is cast to the enum
        /// value with the placeholder's code. A null description also gives 0.
        /// </summary>
        public static PaymentMethod MapDescriptionStringToPaymentMethod(string description, DateTime targetDate)
        {
            return (PaymentMethod) PaymentMethods
                .Where(x => x.VisibleDescription.Equals(description) && x.ValidFromDate <= targetDate && x.ValidToDate >= targetDate)
                .Select(x => x.ReferenceCode)
                .FirstOrDefault();
        }
    }
}
