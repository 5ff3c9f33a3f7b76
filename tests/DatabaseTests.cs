/*
 * Runs StatisticManager's visit logging and monthly report against a SQLite database that is
 * rebuilt before each test, then reads the stored rows back through StatisticModel. X64Fact tests
 * are skipped on other architectures. The sign-in step relies on the login service started by
 * TestHost knowing "alice-session".
 */
using System;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using SELBEVAN.VisitStatistic.DAL;
using Xunit;

namespace SELBEVAN.VisitStatistic.Tests
{
    /// <summary>
    /// Each test starts on a fresh SQLite database made from VisitorStatistics.sql.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from empty tables made
        /// by the script; File.Delete does not throw when the file is absent.
        /// </summary>
        public DatabaseTests()
        {
            var connectionString = ConfigurationManager.ConnectionStrings["StatisticModel"].ConnectionString;
            File.Delete(new SQLiteConnectionStringBuilder(connectionString).DataSource);
            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                new SQLiteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "VisitorStatistics.sql")), connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Ordered by Id so rows come back in insert order; a new context on each call reads what
        /// is stored now.
        /// </summary>
        private static VisitorStatistic[] Rows()
        {
            using (var context = new StatisticModel())
                return context.VisitorStatistics.OrderBy(x => x.Id).ToArray();
        }

        [X64Fact]
        public void LogVisitorSavesUnderATemporaryIdAndMovesItsRowsOnSignIn()
        {
            string generated, again;
            // With no cookie and no temporary id, a negative id is generated and returned, and the
            // row keeps "/news" without its query string.
            Assert.True(StatisticManager.LogVisitor(null, null, "127.0.0.1", "/news?page=2", "shop.test", ERoaming.Roaming, out generated));
            var temporaryId = long.Parse(generated);
            var row = Rows().Single();
            Assert.True(temporaryId < 0);
            Assert.Equal(temporaryId, row.TDID);
            Assert.Equal("/news", row.RequestedUrl);
            Assert.Equal(row.Date.Year, row.Year);
            Assert.Equal(row.Date.Month, row.Month);

            Assert.True(StatisticManager.LogVisitor(null, generated, "127.0.0.1", "/news", "shop.test", ERoaming.Roaming, out again));
            Assert.Null(again);
            Assert.All(Rows(), x => Assert.Equal(temporaryId, x.TDID));

            // After sign-in, all three rows, the earlier ones too, carry 700100, the terminal id
            // asserted for this session's profile.
            Assert.True(StatisticManager.LogVisitor("alice-session", generated, "127.0.0.1", "/news", "shop.test", ERoaming.Roaming, out again));
            Assert.Equal(3, Rows().Length);
            Assert.All(Rows(), x => Assert.Equal(700100L, x.TDID));
        }

        [X64Fact]
        public void LogVisitorAnswersFalseWhenTheRowCannotBeSaved()
        {
            string generated;
            // A null host is expected to make the save fail and leave no row.
            Assert.False(StatisticManager.LogVisitor(null, "-5", "127.0.0.1", "/news", null, ERoaming.Roaming, out generated));
            Assert.Empty(Rows());
        }

        [X64Fact]
        public void GetVisitorStatisticsGroupsAndPagesTheRoamingVisitsOfTheMonthAndHost()
        {
            string generated;
            // Id -5 shows "/a" twice once the query is cut, plus "/bb" once; -7 shows "/ccc". The
            // non-roaming, other-host and last-month rows must be left out.
            foreach (var url in new[] { "/a", "/a?x=1", "/bb" })
                StatisticManager.LogVisitor(null, "-5", "127.0.0.1", url, "shop.test", ERoaming.Roaming, out generated);
            StatisticManager.LogVisitor(null, "-7", "127.0.0.1", "/ccc", "shop.test", ERoaming.Roaming, out generated);
            StatisticManager.LogVisitor(null, "-7", "127.0.0.1", "/a", "shop.test", ERoaming.None, out generated);
            StatisticManager.LogVisitor(null, "-7", "127.0.0.1", "/a", "other.test", ERoaming.Roaming, out generated);
            var lastMonth = DateTime.Now.AddMonths(-1);
            using (var context = new StatisticModel())
            {
                context.VisitorStatistics.Add(new VisitorStatistic { TDID = -7, Date = lastMonth, Year = lastMonth.Year, Month = lastMonth.Month, RequestedUrl = "/a", Roaming = (short)ERoaming.Roaming, Host = "shop.test" });
                context.SaveChanges();
            }

            int filtered, total, users;
            // "SHOP.test" must match "shop.test". With take 2, filtered is the 2 groups in the
            // page, total the 3 groups and users the 2 ids, -5 and -7.
            var page = StatisticManager.GetVisitorStatistics(0, 2, DateTime.Now, "SHOP.test", out filtered, out total, out users).ToArray();

            Assert.Equal(new[] { "/a", "/bb" }, page.Select(x => x.RequestedUrl));
            Assert.Equal(new[] { 2, 1 }, page.Select(x => x.PageShowsCount));
            Assert.Equal(new long?[] { -5, -5 }, page.Select(x => x.ClientId));
            Assert.Equal(2, filtered);
            Assert.Equal(3, total);
            Assert.Equal(2, users);
            // Skipping 2 of the 3 groups leaves only "/ccc".
            Assert.Equal("/ccc", StatisticManager.GetVisitorStatistics(2, 2, DateTime.Now, "shop.test", out filtered, out total, out users).Single().RequestedUrl);
        }
    }
}
