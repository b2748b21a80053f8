using Ixrerex.Model;
using Xunit;

namespace Ixrerex.Tests
{
    /// <summary>
    /// The defaults window edits a clone, so Cancel leaves the defaults in force as they were.
    /// </summary>
    public class DefaultConfigTests
    {
        [Fact]
        public void EditingACloneLeavesTheOriginalAlone()
        {
            var original = new DefaultConfig();
            var clone = (DefaultConfig)original.Clone();

            clone.Header.SpeciesCode = "P";
            clone.MethodCullType.MethodCullType1 = "5";
            clone.UserDefault.UserDefaultTopD = 14;
            clone.UserDefault.UserLoadFilePath = "loads";

            Assert.Equal(new object[] { "SP", "6", 0, null },
                         new object[] { original.Header.SpeciesCode, original.MethodCullType.MethodCullType1, original.UserDefault.UserDefaultTopD, original.UserDefault.UserLoadFilePath });
        }
    }
}
