/*
 * Attribute that carries one display text, applied as [Description("...")] on members of
 * MonthType, MyTaxMode, PaymentInterval and PaymentMethod.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string descriptionText)
        {
            DescriptionText = descriptionText;
        }

        public string DescriptionText { get; set; }
    }
}
