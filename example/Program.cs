// The one short example: does the host site's part around the two libraries.
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using SELBEVAN.VisitStatistic;
using SELBEVAN.VisitStatistic.Helper;

namespace Example
{
    /// <summary>
    /// Parses one of three commands from the arguments and returns the exit code: 0 on success or
    /// when logging is switched off, 1 when a visit or report fails, 2 for any other argument list.
    /// </summary>
    public static class Program
    {
        private const string Usage = @"usage: log <host> <url> <None|Roaming|NoHeader> [sso-cookie] [temporary-id]
       report <host> <yyyy-MM> [skip] [take]
       profile <sso-cookie>";

        public static int Main(string[] args)
        {
            // Registers SQLite's ADO.NET factory under the invariant name "System.Data.SQLite";
            // this must run before any database access made through that provider name, as the
            // test assembly's module initializer also does.
            DbProviderFactories.RegisterFactory("System.Data.SQLite", typeof(SQLiteFactory).AssemblyQualifiedName);
            var domain = new Uri(Settings.LoginAPIURL).Host;
            ERoaming roaming;
            DateTime month;
            // Defaults for report paging; a given skip or take argument overwrites them through
            // TryParse.
            int skip = 0, take = 20;

            // Enum.IsDefined rejects numeric strings such as "7", which TryParse accepts even
            // though they name no ERoaming member.
            if (args.Length >= 4 && args.Length <= 6 && args[0] == "log" && Enum.TryParse(args[3], out roaming) && Enum.IsDefined(typeof(ERoaming), roaming))
            {
                if (!Settings.LoggingEnabled)
                {
                    Console.WriteLine("Not logged: EnableLogging is off.");
                }
                else if (Settings.LogRoamingOnly && roaming != ERoaming.Roaming)
                {
                    Console.WriteLine("Not logged: only roaming visits are logged (LogRoamingOnly).");
                }
                else
                {
                    string generatedFakeTdId;
                    // args[4] is the SSO cookie and args[5] the temporary id, each null when left
                    // out; a non-null generatedFakeTdId is a newly made id to pass back as the
                    // temporary id on later visits.
                    var saved = StatisticManager.LogVisitor(args.Length > 4 ? args[4] : null, args.Length > 5 ? args[5] : null, domain, args[2], args[1], roaming, out generatedFakeTdId);
                    Console.WriteLine(saved ? "Visit saved." : "Visit not saved.");
                    if (generatedFakeTdId != null)
                        Console.WriteLine("Keep cookie " + Settings.FakeStatisticTdIdCookieName + "=" + generatedFakeTdId);
                    return saved ? 0 : 1;
                }
                // Reached only when one of the two settings checks skipped logging, which is not
                // treated as a failure.
                return 0;
            }

            // The && chain stops early, so a missing skip or take keeps its default, while a
            // non-numeric one fails the whole match and ends in the usage text.
            if (args.Length >= 3 && args.Length <= 5 && args[0] == "report" && DateTime.TryParseExact(args[2], "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out month)
                && (args.Length < 4 || int.TryParse(args[3], out skip)) && (args.Length < 5 || int.TryParse(args[4], out take)))
            {
                int filteredCount, totalCount, distinctUsersCount;
                var statistics = StatisticManager.GetVisitorStatistics(skip, take, month, args[1], out filteredCount, out totalCount, out distinctUsersCount);
                if (statistics == null)
                {
                    Console.WriteLine("The report failed.");
                    return 1;
                }
                Console.WriteLine("rows " + filteredCount + ", groups " + totalCount + ", visitors " + distinctUsersCount);
                foreach (var item in statistics)
                    Console.WriteLine(item.ClientId + " " + item.RequestedUrl + " " + item.PageShowsCount + " " + item.Month + " " + item.Year);
                return 0;
            }

            if (args.Length == 2 && args[0] == "profile")
            {
                var profile = StatisticManager.GetUserPhoneNumber(args[1], domain);
                Console.WriteLine(profile == null ? "Nobody is signed in." : profile.Login + " " + profile.MobileTerminalId + " " + profile.Mobilephone);
                return 0;
            }

            Console.WriteLine(Usage);
            return 2;
        }
    }
}
