/*
 * Runs Validate's load header checks over table rows and compares the returned text exactly.
 * Disposition and Source are checked as a pair: each check receives both values, so one row fixes
 * both expected messages. Top diameter and population are range checks. DateWeighed parses text,
 * and its rows are built from DateTime.Today, so they move with the current day.
 */
using System;
using Ixrerex.Properties;
using Ixrerex.Utils;
using Xunit;

namespace Ixrerex.Tests
{
    /// <summary>
    /// The load header checks the data entry and the export rest on.
    /// </summary>
    public class HeaderCheckTests
    {
        /// <summary>
        /// When both are empty, each check gives the required message, and when both are filled,
        /// each side gives its own message. A lowercase ten-character disposition with an empty
        /// source passes both checks. A short or unknown disposition fails only the disposition
        /// check, and a source of FMA 99 fails only the source check.
        /// </summary>
        public static TheoryData<string, string, string, string> DispositionAndSource => new TheoryData<string, string, string, string>
        {
            { null, null, Resources.ValDispOrSourceRequired, Resources.ValDispOrSourceRequired },
            { "CTL1234567", "WOODLOT", Resources.ValDispCannotHaveBoth, Resources.ValSourceOrDispRequired },
            { "ctl1234567", "", null, null },
            { "CTL12", null, Resources.ValDispLessThanTenChar, null },
            { "XYZ1234567", null, Messages.Lines(Resources.ValInvalidDispositions), null },
            { "", "FMA 99", null, Messages.Lines(Resources.ValSourceFieldCannotContain) },
            { null, "WOODLOT", null, null },
        };

        [Theory]
        [MemberData(nameof(DispositionAndSource))]
        public void DispositionAndSourceAreCheckedTogether(string disposition, string source, string dispositionMsg, string sourceMsg)
        {
            Assert.Equal(dispositionMsg, Validate.Disposition(disposition, source));
            // Both checks run on the same pair, so a row passes only when each side returns
            // exactly its own expected message.
            Assert.Equal(sourceMsg, Validate.Source(disposition, source));
        }

        /// <summary>
        /// 21 fails only for being odd, while 0 and 77 fail only the 2 to 76 range; 0 is even but
        /// out of range.
        /// </summary>
        public static TheoryData<int, string> TopDiameters => new TheoryData<int, string>
        {
            { 20, null },
            { 21, Messages.Lines(Resources.ValTopDiaEven) },
            { 0, Messages.Lines(string.Format(Resources.ValTopDiaFromXtoY, 2, 76)) },
            { 77, Messages.Lines(string.Format(Resources.ValTopDiaFromXtoY, 2, 76)) },
        };

        [Theory]
        [MemberData(nameof(TopDiameters))]
        public void HeaderTopDiameterIsEvenFrom2To76(int topDiameter, string expected)
        {
            Assert.Equal(expected, Validate.HeaderTopDiameter(topDiameter));
        }

        /// <summary>
        /// Zero gets the required message rather than the range message, and 10000 is just above
        /// the upper bound of 9999.
        /// </summary>
        public static TheoryData<int, string> Populations => new TheoryData<int, string>
        {
            { 0, Resources.ValPopRequired },
            { 9999, null },
            { 10000, string.Format(Resources.ValPopFromXtoY, 1, 9999) },
        };

        [Theory]
        [MemberData(nameof(Populations))]
        public void HeaderPopulationIsFrom1To9999(int population, string expected)
        {
            Assert.Equal(expected, Validate.HeaderPopulation(population));
        }

        /// <summary>
        /// The dates are formatted with ToShortDateString, so these rows rely on the check reading
        /// the current culture's short date format. Today is accepted and returns string.Empty, not
        /// null.
        /// </summary>
        public static TheoryData<string, string> Dates => new TheoryData<string, string>
        {
            { "", Resources.DateWeighedMustBeFilledIn },
            { DateTime.Today.AddDays(1).ToShortDateString(), Resources.DateWeighedLessCurrent },
            { new DateTime(1899, 12, 31).ToShortDateString(), Resources.DateWeighedLater1900 },
            { "no date", Resources.DateWeighedBadFormat },
            { DateTime.Today.ToShortDateString(), string.Empty },
        };

        [Theory]
        [MemberData(nameof(Dates))]
        public void DateWeighedFallsBetween1900AndToday(string dateWeighed, string expected)
        {
            Assert.Equal(expected, Validate.DateWeighed(dateWeighed));
        }
    }
}
