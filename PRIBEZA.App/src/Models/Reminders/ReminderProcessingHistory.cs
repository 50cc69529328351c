/*
 * A list of records noting when a reminder type was processed and under which key; the list class
 * adds nothing to List.
 */
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Reminders
{
    public class ReminderProcessingHistory : List<ReminderProcessingHistoryItem>
    {
    }

    public class ReminderProcessingHistoryItem
    {
        public DateTime DateProcessed { get; set;}

        public string Key { get; set; }

        public ReminderType ReminderTypeProcessed { get; set; }
    }
}
