/*
 * Checks the logging switches and the header logger name that Settings yields under the test
 * configuration.
 */
using SELBEVAN.VisitStatistic.Helper;
using Xunit;

namespace SELBEVAN.VisitStatistic.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ReadsAppSettingsAndFallsBackToDefaults()
        {
            Assert.True(Settings.LoggingEnabled);
            Assert.True(Settings.LogRoamingOnly);
            Assert.Equal("HeaderDataLogger", Settings.HeaderLoggerName);
        }
    }
}
