/*
 * Checks GetUserPhoneNumber against the login service that TestHost starts: a known session gives
 * the alice profile, while an unknown or null cookie gives null.
 */
using Xunit;

namespace SELBEVAN.VisitStatistic.Tests
{
    public class StatisticManagerTests
    {
        [Fact]
        public void GetUserPhoneNumberGivesTheProfileOfAKnownSessionOnly()
        {
            var profile = StatisticManager.GetUserPhoneNumber("alice-session", "127.0.0.1");

            Assert.Equal("alice", profile.Login);
            Assert.Equal(700100, profile.MobileTerminalId);
            Assert.Null(StatisticManager.GetUserPhoneNumber("unknown-session", "127.0.0.1"));
            Assert.Null(StatisticManager.GetUserPhoneNumber(null, "127.0.0.1"));
        }
    }
}
