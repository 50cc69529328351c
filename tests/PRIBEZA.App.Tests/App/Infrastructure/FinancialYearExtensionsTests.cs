/*
 * Tests of the financial-year extensions: mapping a date to its year, the start and end dates of a
 * year, and the text naming a year.
 */
using System;
using PRIBEZA.App.Extensions;
using Xunit;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// A financial year runs from 1 July to 30 June and is named by the year it ends in; records,
    /// totals and uploads are grouped by it.
    /// </summary>
    public class FinancialYearExtensionsTests
    {
        /// <summary>
        /// For example, 30 June 2024 at 23:59 is year 2024, while midnight on 1 July 2024 is
        /// already 2025. 31 December 2023 is 2024.
        /// </summary>
        [Theory]
        [InlineData(2024, 6, 30, 23, 59, 2024)]
        [InlineData(2024, 7, 1, 0, 0, 2025)]
        [InlineData(2024, 1, 1, 0, 0, 2024)]
        [InlineData(2023, 12, 31, 23, 59, 2024)]
        public void FinancialYear_ChangesOnTheFirstOfJuly(int year, int month, int day, int hour, int minute, int financialYear)
        {
            Assert.Equal(financialYear, new DateTime(year, month, day, hour, minute, 0).FinancialYear());
        }

        [Fact]
        public void FinancialYearDates_TakeInBothEndsAndNothingAcross()
        {
            // Year 2024 spans from 1 July 2023 to the end of 30 June 2024.
            var start = 2024.GetStartOfFinancialYearDateTime();
            var end = 2024.GetEndOfFinancialYearDateTime();

            Assert.Equal(new DateTime(2023, 7, 1), start);
            // The end takes in the last second of 30 June but stays before 1 July, so the two
            // years never overlap.
            Assert.True(new DateTime(2024, 6, 30, 23, 59, 59) <= end);
            Assert.True(new DateTime(2024, 7, 1) > end);
            Assert.True(new DateTime(2023, 6, 30, 23, 59, 59) < start);
            Assert.Equal(2024, start.FinancialYear());
            Assert.Equal(2024, end.FinancialYear());
        }

        [Fact]
        public void FinancialYearText_NamesBothCalendarYears()
        {
            // The short form keeps only the last two digits of the ending year.
            Assert.Equal("2023-24", 2024.ToFinancialYearText(FinancialYearFormat.Short));
            Assert.Equal("2023-2024", 2024.ToFinancialYearText());
        }
    }
}
