using System.Data.Common;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xunit;

namespace SELBEVAN.VisitStatistic.Tests
{
    /// <summary>
    /// Does the host site's part once, as the test assembly loads: registers SQLite's ADO.NET
    /// factory and starts the login service stand-in on the prefix that the tests' LoginAPIURL names.
    /// </summary>
    internal static class TestHost
    {
        [ModuleInitializer]
        internal static void Start()
        {
            DbProviderFactories.RegisterFactory("System.Data.SQLite", typeof(SQLiteFactory).AssemblyQualifiedName);
            LoginApi.Program.Start("http://127.0.0.1:5081/api/", "OBMENOWebSSO");
        }
    }

    /// <summary>
    /// A test that needs the database: SQLite's native library ships for x64 only.
    /// </summary>
    public sealed class X64FactAttribute : FactAttribute
    {
        public X64FactAttribute()
        {
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Skip = "SQLite's native library ships for x64 only";
        }
    }
}
