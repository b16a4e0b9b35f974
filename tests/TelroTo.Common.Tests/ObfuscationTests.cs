using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class ObfuscationTests
    {
        [Fact]
        public void ObfuscateLogsWithMarks_hashes_only_the_marked_text()
        {
            var obfuscator = new DataObfuscator();

            var log = obfuscator.ObfuscateLogsWithMarks("Initiating connection to Master %%(MasterAddress=gus.lantedor.example)%% now");

            Assert.Equal("Initiating connection to Master " + obfuscator.ObfuscateString("(MasterAddress=gus.lantedor.example)") + " now", log);
            Assert.DoesNotContain("gus.lantedor.example", log);
        }

        [Fact]
        public void ObfuscateLogsWithMarks_leaves_unclosed_and_quadruple_marks()
        {
            var obfuscator = new DataObfuscator();

            Assert.Equal("a %%b", obfuscator.ObfuscateLogsWithMarks("a %%b"));
            Assert.Equal("a %%%% b", obfuscator.ObfuscateLogsWithMarks("a %%%% b"));
            Assert.Equal(string.Empty, obfuscator.ObfuscateString("  "));
        }

        [Fact]
        public void ObfuscateDataAfterFirstOccurence_cuts_at_the_earliest_secret()
        {
            var text = DataObfuscator.ObfuscateDataAfterFirstOccurence("-s LorleTro -p hunter2 -u admin", new[] { "admin", "hunter2" });

            // The cut comes at hunter2 because it occurs first in the text, even though admin is
            // listed first.
            Assert.Equal("-s LorleTro -p ***** OBFUSCATED DATA *****", text);
        }
    }
}
