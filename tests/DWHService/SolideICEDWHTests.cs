using System.Reflection;
using TalmeNoDWHService;
using Xunit;

namespace Tests.DWHService
{
    public class SolideICEDWHTests
    {
        static string Secure(string connectionString)
        {
            MethodInfo secure = typeof(SolideICEDWH).GetMethod("SecureConnectionString", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)secure.Invoke(null, new object[] { connectionString });
        }

        // The connect job logs its connection string: the password never reaches the log.
        [Fact]
        public void LoggedConnectionStringDropsThePassword()
        {
            Assert.Equal("Data Source=127.0.0.1;User ID=dwh;", Secure("Data Source=127.0.0.1;User ID=dwh;Password=s3cret;Initial Catalog=h"));
            Assert.Equal("Data Source=127.0.0.1;", Secure("Data Source=127.0.0.1;PWD=s3cret"));
        }
    }
}
