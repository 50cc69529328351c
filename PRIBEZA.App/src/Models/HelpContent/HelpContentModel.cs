/*
 * SQLite table row holding help text per screen; ScreenName is unique, so each screen has at most
 * one row, and LastRetrieved stays null until set.
 */
using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.HelpContent
{
    public class HelpContentModel : IBaseDatabaseTable<int>
    {
        /// <summary>
        /// Auto-incremented integer key stored in the _id column.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("_id")]
        [Unique]
        public int PK { get; set; }

        [Unique]
        public string ScreenName { get; set; }

        public string Value { get; set; }

        public DateTime? LastRetrieved { get; set; }
    }
}
