using Ixrerex.Utils;
using Xunit;

namespace Ixrerex.Tests
{
    /// <summary>
    /// Gross volume, cull volume and length rules (lengths in decimetres, volumes in cubic metres x 1000).
    /// </summary>
    public class VolumeTests
    {
        [Theory]
        [InlineData(20, 30, 50, 256)] // 78.54 rounds to 79, 176.71 to 177
        [InlineData(0, 30, 50, 0)]
        [InlineData(20, 0, 50, 0)]
        [InlineData(20, 30, 0, 0)]
        public void SmalianVolumeRoundsEachEndAndIsZeroForAZeroInput(int top, int butt, int length, int expected)
        {
            Assert.Equal(expected, Calculation.SmalianVolume(top, butt, length));
        }

        // A log with top 20, butt 30 and length 50 (gross 256) unless the row says otherwise.
        [Theory]
        [InlineData(1, 10, 20, 0, 256, 157)]   // 256 less Smalian(10, 20, 50) = 20 + 79
        [InlineData(1, 0, 20, 0, 256, 0)]      // no cull top diameter
        [InlineData(2, 10, 0, 0, 256, 52)]     // 256 less Smalian(30, 20, 40) = 63 + 141
        [InlineData(2, 50, 0, 0, 256, 0)]      // cull length as long as the log
        [InlineData(3, 25, 0, 0, 256, 64)]     // 25 percent
        [InlineData(3, 30, 0, 0, 255, 77)]     // 76.5 rounds half up
        [InlineData(4, 1, 3, 0, 300, 100)]     // one third
        [InlineData(4, 1, 0, 0, 300, 0)]       // no denominator
        [InlineData(5, 10, 20, 30, 256, 60)]   // 10 x 20 x 30 / 100
        [InlineData(6, 20, 20, 30, 256, 78)]   // 155 halved: the cull is shorter than the log
        [InlineData(6, 20, 20, 50, 256, 155)]  // cull as long as the log
        [InlineData(7, 40, 0, 0, 256, 40)]     // cubed cull
        [InlineData(8, 30, 20, 10, 256, 16)]   // (18/30)^2 <= 1/2: half a cylinder of 20 by 10
        [InlineData(8, 20, 20, 10, 256, 26)]   // (18/20)^2 > 1/2: 256 less Smalian(30, 20, 45) = 71 + 159
        [InlineData(7, 170, 0, 0, 255, 170)]   // exactly two thirds of 255
        [InlineData(7, 171, 0, 0, 255, 255)]   // over two thirds culls the whole log
        [InlineData(9, 40, 0, 0, 256, 0)]      // unknown method
        [InlineData(0, 40, 0, 0, 256, 0)]
        public void CullVolumeFollowsEachMethod(int method, int c1, int c2, int c3, int gross, int expected)
        {
            Assert.Equal(expected, Calculation.CullVolume(method, 1, "S", 20, 50, gross, 30, c1, c2, c3));
        }

        [Theory]
        [InlineData(50, 0)]      // below the range
        [InlineData(9026, 0)]    // above the range
        [InlineData(51, 6)]      // odd 5, not on a ten: rises
        [InlineData(230, 22)]    // odd 23 on a ten: drops
        [InlineData(250, 24)]    // 240 to 355 lose 5
        [InlineData(300, 30)]    // 295, 29, 30
        [InlineData(360, 36)]    // 356 to 365 keep their length
        [InlineData(400, 38)]    // 366 to 480 lose 10: 390, 39, 38
        [InlineData(485, 48)]    // 481 to 490 keep their length
        [InlineData(505, 48)]    // above 490 lose 15: 490, 49, 48
        [InlineData(9025, 900)]  // top of the range
        public void LengthFromActualLengthTakesItsBandAndRoundsToEven(int actual, int expected)
        {
            Assert.Equal(expected, Calculation.LengthFromActualLength(actual));
        }

        [Theory]
        [InlineData("S", true, false)]
        [InlineData("A", false, true)]
        [InlineData(" PB ", false, true)]
        [InlineData("ZZ", true, true)]
        public void SpeciesIsConiferOrDeciduous(string species, bool conifer, bool decid)
        {
            Assert.Equal(conifer, Calculation.IsConiferLog(species));
            Assert.Equal(decid, Calculation.IsDecidLog(species));
        }
    }
}
