using System;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Handles utility functions for creating dates and reading the current time
    /// </summary>
    public static class DateUtilities
    {
        public static class DateTime
        {
            public static System.DateTime Create(int year, int month, int day, DateTimeKind kind)
            {
                // SpecifyKind only labels midnight of that date; nothing is converted.
                // Out-of-range parts throw ArgumentOutOfRangeException.
                return System.DateTime.SpecifyKind(new System.DateTime(year, month, day), kind);
            }

            public static System.DateTime Now => System.DateTime.Now;
        }
    }
}
