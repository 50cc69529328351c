/*
 * Checks whether a date falls inside any range of a list of registered date ranges.
 */
using PRIBEZA.App.Models;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Utilities
{
    public static class GstUtilities
    {
        public static bool IsDateRegisteredForGst(DateTime date, List<DateRangeModel> gstRegisteredDates)
        {
            if (gstRegisteredDates != null)
            {
                foreach (var gstRange in gstRegisteredDates)
                {
                    // Both ends are inclusive; a null or empty list returns false.
                    if (date >= gstRange.StartDate && date <= gstRange.EndDate)
                        return true;
                }
            }
            return false;
        }
    }
}
