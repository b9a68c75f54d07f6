/*
 * Checks that CmnProc.CompareVersion orders versions part by part as numbers, trims spaces, and
 * returns null for non-versions.
 */
using Xunit;

namespace RENVEVEL.Tests
{
    public class VersionTests
    {
        [Fact]
        public void VersionsAreComparedPartByPartAndGarbageIsRejected()
        {
            Assert.Equal(1, CmnProc.CompareVersion("2.8", "2.7"));
            Assert.Equal(0, CmnProc.CompareVersion("2.7", " 2.7 "));
            Assert.Equal(-1, CmnProc.CompareVersion("2.6", "2.7"));
            // Numeric compare: 10 beats 9, though "2.10" sorts first as text.
            Assert.Equal(1, CmnProc.CompareVersion("2.10", "2.9"));
            // Missing parts count as zero, so 2.7 equals 2.7.0.
            Assert.Equal(0, CmnProc.CompareVersion("2.7", "2.7.0"));
            Assert.Equal(-1, CmnProc.CompareVersion("2.7", "2.7.1"));
            Assert.Null(CmnProc.CompareVersion("<html>", "2.7"));
            Assert.Null(CmnProc.CompareVersion("2..7", "2.7"));
            Assert.Null(CmnProc.CompareVersion("", "2.7"));
        }
    }
}
