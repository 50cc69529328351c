/*
 * One row of a tax-rate table: an income bracket, the tax on it, and a background colour taken
 * from the row number.
 */
using System.Drawing;
using Xamarin.Essentials;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.TaxRates
{
    public class TaxRateItem : BaseItem<string>
    {
        public TaxRateItem(int index, string incomeRange, string taxOnIncome)
        {
            IncomeRange = incomeRange;
            TaxOnIncome = taxOnIncome;
            Index = index;
        }

        /// <summary>
        /// Odd rows are white and even rows tinted, e.g. Index 1 gives #FFFFFF and Index 2 gives
        /// #F6FAFA.
        /// </summary>
        public Color RowColor => Index % 2 == 0 ? ColorConverters.FromHex("#F6FAFA") : ColorConverters.FromHex("#FFFFFF");

        public int Index { get; set; }

        public string IncomeRange { get; private set; }

        public string TaxOnIncome { get; private set; }
    }
}
