using System;
using System.Collections.Generic;
using Npgsql;
using SearchBackend;
using VdcBLL.SearchBackend;
using VdcUtils;
using Xunit;

namespace Tests.Search
{
    /// <summary>
    /// The configuration the backend has with DBEngine = Postgres: the options of appSettings, and
    /// the Postgres* options (PostgresSearchTemplate, PostgresPagingSyntax, PostgresPagingType) as
    /// the vdc_options rows hold them, i.e. their declared values.
    /// </summary>
    class PostgresConfig : AppConfigUtils
    {
        protected override object GetValue(DataType type, string name, object defaultValue)
        {
            Type optionType;
            object declared;
            OptionBehaviourAttribute attribute;
            if (name == "DBEngine")
            {
                return "Postgres";
            }
            if (name.StartsWith("Postgres") && ParseEnumValue(name, out optionType, out declared, out attribute))
            {
                return declared;
            }
            return base.GetValue(type, name, defaultValue);
        }
    }

    [CollectionDefinition("Search", DisableParallelization = true)]
    public class SearchCollection { }

    [Collection("Search")]
    public class SearchSyntaxTests : IDisposable
    {
        const string ConnectionString = "Host=127.0.0.1;Port=5432;Database=telvatix;Username=vdc;Password=vdc";

        static SearchSyntaxTests()
        {
            // The program reaches Npgsql only through the data layer, which sets this first: so do the
            // direct connections here, before Npgsql reads it.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }
        readonly IConfigUtilsInterface mPreviousConfig;
        readonly ISyntaxChecker mChecker;

        public SearchSyntaxTests()
        {
            mPreviousConfig = Config.ConfigUtils;
            Config.ConfigUtils = new PostgresConfig();
            mChecker = SyntaxCheckerFactory.CreateBackendSyntaxChecker();
        }

        public void Dispose()
        {
            Config.ConfigUtils = mPreviousConfig;
        }

        string Sql(string text, int maxCount = 100)
        {
            SyntaxContainer syntax = mChecker.analyzeSyntaxState(text, true);
            Assert.Equal(SyntaxError.NO_ERROR, syntax.Error);
            Assert.True(syntax.valid);
            syntax.MaxCount = maxCount;
            return mChecker.generateQueryFromSyntaxContainer(syntax);
        }

        /// <summary>Runs the search's SQL as the backend does and returns the first column of each row.</summary>
        static List<string> Run(NpgsqlConnection connection, string sql)
        {
            List<string> rows = new List<string>();
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    rows.Add(reader[0].ToString());
                }
            }
            return rows;
        }

        [Theory]
        [InlineData("Vms: name = x",
            "SELECT * FROM ( SELECT * FROM vms WHERE ( vm_guid IN (SELECT vms_with_tags.vm_guid FROM  vms_with_tags   WHERE  vms_with_tags.vm_name = N'x' ))) as T1  OFFSET 0 LIMIT 100")]
        [InlineData("Hosts: status = up",
            "SELECT * FROM ( SELECT * FROM vds WHERE ( vds_id IN (SELECT vds_with_tags.vds_id FROM  vds_with_tags   WHERE  vds_with_tags.status = '3' ))) as T1  OFFSET 0 LIMIT 100")]
        [InlineData("Events: severity > warning",
            "SELECT * FROM ( SELECT * FROM audit_log WHERE ( audit_log_id IN (SELECT audit_log.audit_log_id FROM  audit_log   WHERE  audit_log.severity > '1' ))) as T1  OFFSET 0 LIMIT 100")]
        [InlineData("Vms: host.name = h1 and status != down",
            "SELECT * FROM ( SELECT * FROM vms WHERE ( vm_guid IN (SELECT vms_with_tags.vm_guid FROM  vms_with_tags  LEFT OUTER JOIN vds_with_tags ON vms_with_tags.run_on_vds = vds_with_tags.vds_id   WHERE (  vds_with_tags.vds_name = N'h1'  AND  vms_with_tags.status != '0'  )))) as T1  OFFSET 0 LIMIT 100")]
        [InlineData("Events: time = yesterday sortby time desc page 3",
            "SELECT * FROM ( SELECT * FROM audit_log WHERE ( audit_log_id IN (SELECT audit_log.audit_log_id FROM  audit_log   WHERE  audit_log.log_time between '{0}' and '{1}' ))) as T1  OFFSET 200 LIMIT 100")]
        public void AcceptedTextGivesSqlThatRunsOnPostgres(string text, string expectedSql)
        {
            string sql = Sql(text);
            Assert.Equal(string.Format(expectedSql, DateTime.Today.AddDays(-1), DateTime.Today), sql);
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                // as SearchQuery's queryData.Query hands it to the DAL
                Run(connection, "SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED;" + sql);
            }
        }

        [Theory]
        [InlineData("Disks: name = x", SyntaxError.INVALID_SEARCH_OBJECT)]
        [InlineData("Vms: name = x'; drop table vds_static", SyntaxError.INVALID_CHARECTER)]
        [InlineData("Vms: name > x", SyntaxError.INVALID_CONDITION_RELATION)]
        [InlineData("Hosts: status = flying", SyntaxError.INVALID_CONDITION_VALUE)]
        [InlineData("Vms: name = x page 2 x", SyntaxError.NOTHING_COMES_AFTER_PAGE_VALUE)]
        public void RefusedTextGivesErrorAndNoSql(string text, SyntaxError expected)
        {
            SyntaxContainer syntax = mChecker.analyzeSyntaxState(text, true);
            Assert.Equal(expected, syntax.Error);
            Assert.False(syntax.valid);
            Assert.Equal(string.Empty, mChecker.generateQueryFromSyntaxContainer(syntax));
        }

        [Fact]
        public void PagesOfEventsCoverEveryRowOnceAndTimeTodayFindsTodaysEvents()
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString))
            {
                connection.Open();
                using (NpgsqlTransaction transaction = connection.BeginTransaction())
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        using (NpgsqlCommand insert = new NpgsqlCommand("INSERT INTO audit_log (log_type, severity, message) VALUES (1, 0, @message)", connection))
                        {
                            insert.Parameters.AddWithValue("message", "srchtest-" + i);
                            insert.ExecuteNonQuery();
                        }
                    }
                    // message is the fourth column of audit_log
                    List<string> page1 = Run(connection, Sql("Events: message = srchtest* page 1", 2).Replace("SELECT * FROM ( SELECT *", "SELECT message FROM ( SELECT *"));
                    List<string> page2 = Run(connection, Sql("Events: message = srchtest* page 2", 2).Replace("SELECT * FROM ( SELECT *", "SELECT message FROM ( SELECT *"));
                    List<string> today = Run(connection, Sql("Events: message = srchtest* and time = today").Replace("SELECT * FROM ( SELECT *", "SELECT message FROM ( SELECT *"));
                    List<string> yesterday = Run(connection, Sql("Events: message = srchtest* and time = yesterday").Replace("SELECT * FROM ( SELECT *", "SELECT message FROM ( SELECT *"));
                    transaction.Rollback();

                    Assert.Equal(2, page1.Count);
                    Assert.Single(page2);
                    List<string> all = new List<string>(page1);
                    all.AddRange(page2);
                    all.Sort();
                    Assert.Equal(new[] { "srchtest-1", "srchtest-2", "srchtest-3" }, all);
                    Assert.Equal(3, today.Count);
                    Assert.Empty(yesterday);
                }
            }
        }

        [Fact]
        public void CompletionOffersFieldsOfTheSearchObject()
        {
            SyntaxContainer syntax = mChecker.getCompletion("Vms: st");
            Assert.Equal(SyntaxError.NO_ERROR, syntax.Error);
            Assert.Contains("status", syntax.getCompletionArray());
        }

        [Fact]
        public void ServersOnlyCheckersRefusePoolsAfterTheFullOnesWereMade()
        {
            // the full checkers (mChecker and the UI one) are made first and offer pools
            Assert.Equal(SyntaxError.NO_ERROR, SyntaxCheckerFactory.CreateUISyntaxChecker().analyzeSyntaxState("Pools: name = x", true).Error);
            Assert.Equal(SyntaxError.INVALID_SEARCH_OBJECT, SyntaxCheckerFactory.CreateUISyntaxCheckerServersOnly().analyzeSyntaxState("Pools: name = x", true).Error);
            Assert.Equal(SyntaxError.INVALID_SEARCH_OBJECT, SyntaxCheckerFactory.CreateBackendSyntaxCheckerServersOnly().analyzeSyntaxState("Pools: name = x", true).Error);
        }

        [Fact]
        public void DirectorySearchGivesLdapFilterAndRefusesOtherObjects()
        {
            ISyntaxChecker ad = SyntaxCheckerFactory.CreateADSyntaxChecker();
            SyntaxContainer syntax = ad.analyzeSyntaxState("ADUSER: allnames=jo* or usrname != admin", true);
            Assert.Equal(SyntaxError.NO_ERROR, syntax.Error);
            Assert.Equal("(&(objectClass=user)(objectCategory=person)(|(|(givenname=jo*)(sn=jo*)(samaccountname=jo*))(!(samaccountname=admin))))",
                ad.generateQueryFromSyntaxContainer(syntax));
            Assert.Equal(SyntaxError.INVALID_SEARCH_OBJECT, ad.analyzeSyntaxState("Vms: name = x", true).Error);
        }
    }
}
