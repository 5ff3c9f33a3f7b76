using System.Runtime.CompilerServices;

namespace SELBEVAN.VisitStatistic.Tests
{
    /// <summary>
    /// Does the host site's part once, as the test assembly loads: starts the login service
    /// stand-in on the prefix that the tests' LoginAPIURL names.
    /// </summary>
    internal static class TestHost
    {
        [ModuleInitializer]
        internal static void Start()
        {
            LoginApi.Program.Start("http://127.0.0.1:5081/api/", "OBMENOWebSSO");
        }
    }
}
