/*
 * SQLite row for a reminder that is also a BaseModel. Feature and ActionUri are ignored by SQLite
 * and only convert to and from the stored FeatureValue integer and ActionUriValue string, so
 * queries must use the stored columns.
 */
using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Reminders
{
    public class Reminder : BaseModel, IBaseDatabaseTable<Guid>
    {
        /// <summary>
        /// Guid primary key stored in the _id column.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        [NotNull]
        public string Description { get; set; }

        [NotNull]
        public string Title { get; set; }

        public ReminderType ReminderType { get; set; }

        [NotNull]
        public int FeatureValue { get; set; }

        [Ignore]
        public ReminderFeatures Feature
        {
            // A plain cast, so a stored number with no matching enum member still comes back as
            // that number.
            get => (ReminderFeatures)FeatureValue;
            set => FeatureValue = (int)value;
        }

        [NotNull]
        public bool Dismissed { get; set; }

        public string ActionUriValue { get; set; }

        public DateTime FireDate { get; set; }

        [Ignore]
        public Uri ActionUri
        {
            // Builds a new Uri on every read; a null ActionUriValue makes the Uri constructor
            // throw, and a null value on set throws too.
            get => new Uri(ActionUriValue);
            set => ActionUriValue = value.OriginalString;
        }
    }
}
