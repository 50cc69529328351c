using System;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// One row of a deductions summary or review list: its texts, the value it totals, how it is
    /// drawn (Template) and what a tap on it runs.
    /// </summary>
    public class ListItemTemplateModel
    {
        /// <summary>
        /// The kinds of row a list draws.
        /// </summary>
        public enum ItemTemplate
        {
            Header,
            GroupHeader,
            SubHeader,
            Trip,
            Expense,
            Income
        }

        /// <summary>
        /// What the value of the row measures.
        /// </summary>
        public enum DisplayValueType
        {
            Expense,
            Trip
        }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Description1 { get; set; }

        public string Description2 { get; set; }

        /// <summary>
        /// The value as shown, for example a formatted amount or distance.
        /// </summary>
        public string DisplayValue { get; set; }

        /// <summary>
        /// The header of the group the row is listed under.
        /// </summary>
        public string GroupHeader { get; set; }

        public decimal Value { get; set; }

        public Guid Id { get; set; }

        public Action Tapped { get; set; }

        public bool Indent { get; set; }

        public bool ShowChevron { get; set; }

        public bool IsHeader { get; set; }

        public bool IsGroupHeader { get; set; }

        public bool IsSubGroupHeader { get; set; }

        public bool IsSingleLineItem { get; set; }

        public bool ShowSeparatorLine { get; set; }

        /// <summary>
        /// Marks the value with an asterisk, for example an expense inside a GST registration period.
        /// </summary>
        public bool AddAsterisk { get; set; }

        public ItemTemplate Template { get; set; }

        public DisplayValueType Type { get; set; }
    }
}
