/*
 * Loads the en-US display strings and checks that entries from several groups all sit in one
 * dictionary keyed by lower-cased names.
 */
using LocksmithBusinessLogic.Localization;
using Xunit;

namespace LocksmithTests
{
    public class DisplayStringsTests
    {
        [Fact]
        public void GetMergesTheFourGroupsUnderLowerCasedKeys()
        {
            var strings = new DisplayStringsManager().Get("en-US");

            Assert.Equal("Credentials not yet configured", strings["credentialsnotsetreasondisplaytext"]);
            Assert.Equal("Quiet Time Duration (Minutes)", strings["plthrottledurationdisplaytext"]);
            // Only non-emptiness is checked here, so rewording these entries does not fail the
            // test.
            Assert.False(string.IsNullOrEmpty(strings["ai8021x"]));
            Assert.False(string.IsNullOrEmpty(strings["id8021xalwaysremediatedisplaytext"]));
        }
    }
}
