/*
 * Checks Validate.Cull1, Cull2 and Cull3 against the expected message for each cull method number,
 * using the fixed log values in every call. Each row pairs a method and cull values with the exact
 * string expected. That is a resource message, Messages.Lines text for checks that return
 * line-joined output, string.Empty, or null. Because Assert.Equal tells string.Empty from null, a
 * check that returns one where the other is expected fails.
 */
using Ixrerex.Properties;
using Ixrerex.Utils;
using Xunit;

namespace Ixrerex.Tests
{
    /// <summary>
    /// The cull values c1, c2 and c3 checked method by method, for a log with top 20, butt 30,
    /// length 50 and gross volume 100.
    /// </summary>
    public class CullCheckTests
    {
        /// <summary>
        /// Method 1 rejects a c1 equal to the top 20 but accepts 18, while method 6 accepts 20 and
        /// rejects 22. Under volume method 'S', method 8 rejects a c1 of 18 and one of 32, but
        /// under 'A' it accepts 32. The log's limits show in methods 2 (length 60 over 50), 3
        /// (percent 101) and 7 (120 over gross 100). Method 9 returns null.
        /// </summary>
        public static TheoryData<int, int, int, char, string> Cull1Cases => new TheoryData<int, int, int, char, string>
        {
            { 0, 5, 0, 'S', Resources.ValCull1Case0 },
            { 1, 20, 0, 'S', Resources.ValCullType3Method1TopDiameter },
            { 1, 18, 0, 'S', null },
            { 6, 20, 0, 'S', null },
            { 6, 22, 0, 'S', Resources.ValCull6TopDiameter },
            { 8, 18, 0, 'S', Messages.Lines(Resources.ValCullButtdGtorEqTopD) },
            { 8, 32, 0, 'S', Messages.Lines(Resources.ValCullButtCanNotGtButtD) },
            { 8, 32, 0, 'A', null },
            { 2, 60, 0, 'S', Resources.ValCullLength },
            { 2, 50, 0, 'S', string.Empty },
            { 3, 101, 0, 'S', Resources.ValCullPercent },
            { 3, 100, 0, 'S', null },
            { 4, 2, 2, 'S', Resources.ValCullFractionsNumerator },
            { 4, 2, 0, 'S', null },
            { 5, 100, 0, 'S', Resources.ValCullBlockOutHeight },
            { 7, 120, 0, 'S', Resources.ValCull1Case7 },
            { 7, 100, 0, 'S', null },
            { 9, 5, 0, 'S', null },
        };

        [Theory]
        [MemberData(nameof(Cull1Cases))]
        public void Cull1IsCheckedByMethod(int method, int c1, int c2, char volCalcMeth, string expected)
        {
            // After c2 come the top 20, length 50, gross 100 and butt 30, then the volume
            // calculation method.
            Assert.Equal(expected, Validate.Cull1(method, c1, c2, 20, 50, 100, 30, volCalcMeth));
        }

        /// <summary>
        /// Method 3 accepts only a zero c2, and its message is formatted with the method number.
        /// Method 4 rejects a denominator equal to c1, a zero denominator, and a zero c1. With c1
        /// 10, method 8 rejects a c2 of 0 and one of 12 but accepts 10, and it accepts 0 and 0
        /// together.
        /// </summary>
        public static TheoryData<int, int, int, string> Cull2Cases => new TheoryData<int, int, int, string>
        {
            { 0, 0, 5, Resources.ValCull2Case0 },
            { 3, 10, 5, string.Format(Resources.ValCull2Case7, 3) },
            { 3, 10, 0, null },
            { 1, 10, 20, Resources.ValCullType3Method1TopDiameter },
            { 4, 2, 2, Resources.ValCullFractionsDenominatorMsg1 },
            { 4, 1, 0, Resources.ValCullFractionsDenominatorMsg2 },
            { 4, 0, 2, Resources.ValCullFractionsDenominatorMsg3 },
            { 4, 1, 2, null },
            { 5, 10, 100, Messages.Lines(Resources.ValCullBlockOutWidthHasToBeless) },
            { 5, 10, 0, Messages.Lines(Resources.ValCullBlockOutWidthHasToBeGtZero) },
            { 8, 0, 0, null },
            { 8, 10, 0, Resources.ValCullDiaHasToBeGreaterThan0 },
            { 8, 10, 12, Resources.ValCullDiamHasToBeLessThanTheAffectedEndDiameter },
            { 8, 10, 10, null },
        };

        [Theory]
        [MemberData(nameof(Cull2Cases))]
        public void Cull2IsCheckedByMethod(int method, int c1, int c2, string expected)
        {
            // Besides the method and the two cull values, only the top diameter 20 is passed.
            Assert.Equal(expected, Validate.Cull2(method, c1, c2, 20));
        }

        /// <summary>
        /// Methods 0 and 4 require a c3 of 0, and the method 4 message carries the method number.
        /// Methods 5, 6 and 8 reject a c3 of 0. A c3 of 60 exceeds the length 50, while 50 itself
        /// passes with string.Empty.
        /// </summary>
        public static TheoryData<int, int, string> Cull3Cases => new TheoryData<int, int, string>
        {
            { 0, 5, Resources.ValNoCullMethodSelectedC3MustBeSetTo0 },
            { 4, 5, string.Format(Resources.ValC3MustBe0ForCullMethodx, 4) },
            { 4, 0, null },
            { 5, 0, Resources.ValBlockCullLengthHasToBeGreaterThan0 },
            { 6, 0, Resources.ValInternalLogCullLengthHasToBeGreaterThan },
            { 8, 0, Resources.ValEndRotReductionCullLengthMustHaveAValue },
            { 8, 60, Resources.ValCullLength },
            { 5, 50, string.Empty },
        };

        [Theory]
        [MemberData(nameof(Cull3Cases))]
        public void Cull3IsCheckedByMethod(int method, int c3, string expected)
        {
            // 50 is the log length that c3 is measured against.
            Assert.Equal(expected, Validate.Cull3(method, c3, 50));
        }
    }
}
