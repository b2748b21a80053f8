/*
 * Checks that GroupHasError depends on which fields hold an entry, not on what message each entry
 * carries.
 */
using Ixrerex.Utils;
using Xunit;

namespace Ixrerex.Tests
{
    public class ValidationErrorDictonaryTests
    {
        [Theory]
        [InlineData(new[] { "Length", "TopDiameter" }, true)]
        [InlineData(new[] { "Length", "ButtDiameter" }, false)]
        [InlineData(new string[0], false)]
        public void GroupHasErrorWhenAnyNamedFieldHoldsAnEntry(string[] fields, bool expected)
        {
            var errors = new ValidationErrorDictonary();
            errors.Add("TopDiameter", null);
            errors.Add("ButtDiameter", "error");
            // TopDiameter holds an entry even with a null message, and the removed ButtDiameter no
            // longer counts. So only a list naming TopDiameter reports an error, and an empty list
            // reports none.
            errors.Remove("ButtDiameter");

            Assert.Equal(expected, errors.GroupHasError(fields));
        }
    }
}
