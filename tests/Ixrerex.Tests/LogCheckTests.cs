/*
 * Checks Validate's per-log dimension checks, where one call can report several problems joined by
 * Messages.Lines. The range texts are formatted once from the resources with the bounds each row
 * is expected to report. Rows that break two rules expect both messages in order, with the parity
 * message before the range message.
 */
using Ixrerex.Properties;
using Ixrerex.Utils;
using Xunit;

namespace Ixrerex.Tests
{
    /// <summary>
    /// A log's dimension checks: each reports every problem it finds, one per line.
    /// </summary>
    public class LogCheckTests
    {
        /// <summary>
        /// The ranges are top 2 to 76, butt 8 to 150, nominal length 6 to 900 and actual length 51
        /// to 9025.
        /// </summary>
        private static readonly string TopRange = string.Format(Resources.ValTopDiaFromXtoY, 2, 76);
        private static readonly string ButtRange = string.Format(Resources.ValButtDiaFromXtoY, 8, 150);
        private static readonly string LengthRange = string.Format(Resources.ValLogLenFromXtoY, 6, 900);
        private static readonly string ActualRange = string.Format(Resources.ValActualLength, 51, 9025);

        /// <summary>
        /// A zero top gives only the blank message, not the range message. A top of 1 gives both
        /// the odd and the range message, while 78 gives only the range message because it is even.
        /// A butt of 0 skips the top-against-butt comparison, but a top of 30 over a butt of 20
        /// fails it.
        /// </summary>
        public static TheoryData<int, int, string> TopDiameters => new TheoryData<int, int, string>
        {
            { 0, 30, Messages.Lines(Resources.ValTopDiaBlank) },
            { 21, 30, Messages.Lines(Resources.ValTopDiaEven) },
            { 1, 0, Messages.Lines(Resources.ValTopDiaEven, TopRange) },
            { 78, 0, Messages.Lines(TopRange) },
            { 30, 20, Messages.Lines(Resources.ValTopLessThanButt) },
            { 30, 0, null },
            { 20, 30, null },
        };

        [Theory]
        [MemberData(nameof(TopDiameters))]
        public void TopDiameterIsEvenFrom2To76AndNotAboveTheButt(int top, int butt, string expected)
        {
            Assert.Equal(expected, Validate.TopDiameter(top, butt));
        }

        /// <summary>
        /// An odd 31 fails parity, and 6 and 152 are even but out of range. A butt of 20 under a
        /// top of 30 fails, and zero gives only the blank message.
        /// </summary>
        public static TheoryData<int, int, string> ButtDiameters => new TheoryData<int, int, string>
        {
            { 0, 20, Messages.Lines(Resources.ValButtDiaBlank) },
            { 31, 20, Messages.Lines(Resources.ValButtDiaEven) },
            { 6, 0, Messages.Lines(ButtRange) },
            { 152, 0, Messages.Lines(ButtRange) },
            { 20, 30, Messages.Lines(Resources.ValButtDiaGreaterTop) },
            { 30, 20, null },
        };

        [Theory]
        [MemberData(nameof(ButtDiameters))]
        public void ButtDiameterIsEvenFrom8To150AndNotBelowTheTop(int butt, int top, string expected)
        {
            Assert.Equal(expected, Validate.ButtDiameter(butt, top));
        }

        /// <summary>
        /// 901 breaks both parity and range, while 4 is even and fails only the range.
        /// </summary>
        public static TheoryData<int, string> Lengths => new TheoryData<int, string>
        {
            { 0, Messages.Lines(Resources.ValLenBlank) },
            { 7, Messages.Lines(Resources.ValLogLenEven) },
            { 4, Messages.Lines(LengthRange) },
            { 901, Messages.Lines(Resources.ValLogLenEven, LengthRange) },
            { 50, null },
        };

        [Theory]
        [MemberData(nameof(Lengths))]
        public void LogLengthIsEvenFrom6To900(int length, string expected)
        {
            Assert.Equal(expected, Validate.LogLength(length));
        }

        /// <summary>
        /// The range applies only with the trim allowance: 50 fails with it and passes without it.
        /// Zero gives the blank message instead of the range message.
        /// </summary>
        public static TheoryData<int, bool, string> ActualLengths => new TheoryData<int, bool, string>
        {
            { 0, true, Messages.Lines(Resources.ValActLenBlank) },
            { 50, true, Messages.Lines(ActualRange) },
            { 9026, true, Messages.Lines(ActualRange) },
            { 51, true, null },
            { 50, false, null },
        };

        [Theory]
        [MemberData(nameof(ActualLengths))]
        public void ActualLengthIsFrom51To9025OnlyWithTrimAllowance(int actual, bool trimAllowance, string expected)
        {
            Assert.Equal(expected, Validate.ActualLogLength(actual, trimAllowance));
        }
    }
}
