/*
 * Checks that AppConfigHelper.getSetting returns a key's value from the test's own config file. It
 * falls back to the given default when the key is missing or, for the integer overload, when the
 * text does not parse.
 */
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class AppConfigHelperTests
    {
        [Fact]
        public void GetSetting_ReadsOwnConfig_ElseDefault()
        {
            TestFiles.WriteOwnConfig("Greeting", "ahoj", "Count", "12", "Broken", "x1");

            Assert.Equal("ahoj", AppConfigHelper.getSetting("Greeting", "none"));
            Assert.Equal("none", AppConfigHelper.getSetting("Missing", "none"));
            Assert.Equal(12, AppConfigHelper.getSetting("Count", 5));
            Assert.Equal(5, AppConfigHelper.getSetting("Broken", 5));
        }
    }
}
