/*
 * Holds one financial year's tax tables for three groups, each a lazily built list of income/tax
 * pairs filled on first access to Value.
 */
using PRIBEZA.App.Common;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Rates
{
    public class TaxRates
    {
        public FinancialYear Year { get; set; }

        public Lazy<List<TaxRate>> ResidentRates { get; set; }

        public Lazy<List<TaxRate>> ForeignResidentRates { get; set; }

        public Lazy<List<TaxRate>> WorkingHolidayMakerRates { get; set; }
    }

    /// <summary>
    /// One table row pairing income text with tax text; both stay strings, so no parsing happens
    /// here.
    /// </summary>
    public class TaxRate
    {
        public TaxRate(string income, string tax)
        {
            Income = income;
            Tax = tax;
        }

        public string Income { get; set; }

        public string Tax { get; set; }
    }
}
