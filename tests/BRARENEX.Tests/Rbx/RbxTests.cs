/*
 * Drives the Rbx HTTP API through the shared fixture: settings are saved, validated and deleted,
 * servers are listed, analysed and restored, and the run log is read back. Each test signs in once
 * in its constructor and reuses that token. Server ids are looked up by name in the database
 * rather than hard-coded, so the tests rely on the seeded server rows. Files that an analysis or
 * restore reads are first placed on the EX2013-01 host with Files, so that step has to come before
 * the call that reads them.
 */
namespace BRARENEX.Tests.Rbx
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using RbxAgent;
    using Xunit;

    /// <summary>
    /// Every class in the "api" collection shares one ApiFixture instance, and xUnit never runs
    /// those classes in parallel with each other, so all of them see the same database.
    /// </summary>
    [Collection("api")]
    public class RbxTests
    {
        private readonly ApiFixture _api;
        private readonly string _token;

        public RbxTests(ApiFixture api)
        {
            _api = api;
            // xUnit builds a new instance for each test, so every test signs in afresh and gets
            // its own token.
            _token = api.SignIn();
        }

        /// <summary>
        /// The name is passed as a query parameter in lower case, such as "ex2013-01", while the
        /// API reports the same server as "EX2013-01".
        /// </summary>
        private int ServerId(string name) => _api.Db.ExecuteScalar<int>("select server_id from servers where server_name = @name", new { name });

        /// <summary>
        /// Puts files on the EX2013-01 host under the folder: "name[=content]".
        /// </summary>
        private static void Files(string folder, params string[] files)
        {
            // Each entry is split on '=', so "Logs\E00.chk=E01" writes Logs\E00.chk with the
            // content "E01", and an entry with no '=' gets empty content. Only the text between
            // the first and second '=' is written.
            foreach (var file in files.Select(f => f.Split('=')))
            {
                // Install is called for every file, and the host always stays EX2013-01 whatever
                // server the test later analyses.
                ExchangeHost.Install("EX2013-01").PutFile(folder + "\\" + file[0], file.Length > 1 ? file[1] : "");
            }
        }

        /// <summary>
        /// With root D:\A1 the query carries BackupPath=D:\A1\Backup and LogPath=D:\A1\Logs, plus a
        /// fixed RestorePath and LogExt. The more text is appended raw, so it must begin with
        /// '&amp;'. kind picks the route, either "analyze" or "analyze-backup". None of the values
        /// are URL-encoded.
        /// </summary>
        private HttpResponseMessage Analyze(int serverId, string root, string more = "", string kind = "analyze")
        {
            return _api.Send(HttpMethod.Get, "rbx/servers/" + serverId + "/" + kind + "?BackupPath=" + root + @"\Backup&LogPath=" + root + @"\Logs&RestorePath=E:\Restore&LogExt=log&AnalysisType=Analyze" + more, _token);
        }

        [Fact]
        public void RbxSettingsAreSavedReadAndDeleted()
        {
            var url = "RbxSettings/" + ServerId("ex2013-01");
            var saved = _api.Send(HttpMethod.Post, url, _token, new { ServerId = ServerId("ex2013-01"), BackupPath = @"D:\Backup", LogPath = @"D:\Logs", RestorePath = @"E:\Restore", LogExt = "log" });
            Assert.Equal(HttpStatusCode.OK, saved.StatusCode);
            var settings = ApiFixture.Json(_api.Send(HttpMethod.Get, url, _token));
            // The settings read back name the server in its upper-case form, not the lower-case
            // name used for the lookup.
            Assert.Equal((@"D:\Backup", "EX2013-01"), ((string)settings["BackupPath"], (string)settings["Server"]));
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, url, _token).StatusCode);
            // After the delete, reading the settings answers 200 with the literal body "null"
            // rather than 404.
            Assert.Equal("null", _api.Send(HttpMethod.Get, url, _token).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void RbxSettingsValidatorRefusesAnUnknownServerAndBadPaths()
        {
            var url = "RbxSettings/" + ServerId("win-dedicated-01");
            // Three fields are wrong here: the server is not one the validator accepts, "backup"
            // is a relative path, and "l.g" contains a dot. RestorePath is absolute and passes.
            var refused = _api.Send(HttpMethod.Post, url, _token, new { ServerId = ServerId("win-dedicated-01"), BackupPath = "backup", UseSameAsBackupPath = true, RestorePath = @"E:\R", LogExt = "l.g" });
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            // The validator reports its errors in this order, one entry per failing property.
            Assert.Equal(new[] { "ServerId", "BackupPath", "LogExt" }, ApiFixture.Json(refused).Select(e => (string)e["PropertyName"]));
            // A refused post stores no row at all.
            Assert.Equal(0, _api.Db.ExecuteScalar<int>("select count(*) from rbx_settings"));
        }

        [Fact]
        public void ExchangeServersAreListedAndAServerAndItsBackupAnalysed()
        {
            var names = ApiFixture.Json(_api.Send(HttpMethod.Get, "rbx/servers", _token)).Select(s => (string)s["ActualServerName"]).ToList();
            // Only the first three entries are checked, and in this order, so any extra servers
            // must sort after them.
            Assert.Equal(new[] { "EX2013-01", "EX2010-01", "EDGE-01" }, names.Take(3));

            // The database file holds "mounted", and the checkpoint file points at E01, the only
            // log present.
            Files(@"D:\A1", @"Backup\DB1.edb=mounted", @"Logs\E01.log", @"Logs\E00.chk=E01");
            var analysed = Analyze(ServerId("ex2013-01"), @"D:\A1");
            Assert.Equal(HttpStatusCode.OK, analysed.StatusCode);
            Assert.Equal("DB1", (string)ApiFixture.Json(analysed)["XmlReportObject"]["ExchangeDatabases"][0]["DatabaseName"]);
            // A successful analysis writes the run date on the server row.
            Assert.NotNull(_api.Db.ExecuteScalar<object>("select previous_rbx_execution_date from servers where server_name = 'ex2013-01'"));

            // The backup-only analysis reports where the database file sits under the backup
            // folder.
            var backup = Analyze(ServerId("ex2013-01"), @"D:\A1", kind: "analyze-backup");
            Assert.Equal(@"D:\A1\Backup\DB1.edb", (string)ApiFixture.Json(backup)["XmlReportObject"]["ExchangeDatabases"][0]["EdbFilePath"]);
        }

        [Fact]
        public void AnalysisAnswers403412And404ByTheServerPathsLogsAndDatabases()
        {
            var ex2013 = ServerId("ex2013-01");
            // win-dedicated-01 on the full analysis and edge-01 on the backup analysis are both
            // refused with 403 before any path is checked.
            Assert.Equal(HttpStatusCode.Forbidden, Analyze(ServerId("win-dedicated-01"), @"D:\A2").StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, Analyze(ServerId("edge-01"), @"D:\A2", kind: "analyze-backup").StatusCode);
            // A relative root gives 412, while an absolute root whose folders are still empty
            // gives 404.
            Assert.Equal(HttpStatusCode.PreconditionFailed, Analyze(ex2013, "relative").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Analyze(ex2013, @"D:\A2").StatusCode);

            Files(@"D:\A2", @"Backup\DB2.edb=dirty", @"Logs\E01.log", @"Logs\E02.log", @"Logs\E00.chk=E01");
            // A database holding "dirty" gives 412 when the flag is not set.
            Assert.Equal(HttpStatusCode.PreconditionFailed, Analyze(ex2013, @"D:\A2").StatusCode);
            var unmounted = Analyze(ex2013, @"D:\A2", "&IsCleanShutdownLogToBackup=true");
            // Even with IsCleanShutdownLogToBackup set, the dirty database still gives 412, and
            // the body carries status code "3".
            Assert.Equal((HttpStatusCode.PreconditionFailed, "3"), (unmounted.StatusCode, (string)ApiFixture.Json(unmounted)["StatusCode"]));

            // No agent answers on EX2010-01: 200 with the RbxTimeInterval code.
            var silent = Analyze(ServerId("ex2010-01"), @"D:\A2", "&IsCleanShutdownLogToBackup=true");
            Assert.Equal((HttpStatusCode.OK, "2"), (silent.StatusCode, (string)ApiFixture.Json(silent)["StatusCode"]));
        }

        [Fact]
        public void ServerIsRebuiltFromItsBackupAndItsLogRead()
        {
            var ex2013 = ServerId("ex2013-01");
            // MB1.edb is written with empty content and MB2.edb with "dirty".
            Files(@"D:\R1", @"Backup\MB1.edb", @"Backup\MB2.edb=dirty");
            var restore = new { ServerId = ex2013, BackupPath = @"D:\R1\Backup", RestorePath = @"E:\R1" };
            var restored = _api.Send(HttpMethod.Put, "rbx/servers/" + ex2013 + "/restore", _token, restore);
            Assert.Equal(HttpStatusCode.OK, restored.StatusCode);
            // Only MB1 comes out mounted under the restore folder; the dirty MB2 does not.
            Assert.Equal(new[] { @"E:\R1\MB1.edb" }, ExchangeHost.Find("EX2013-01").Databases(@"E:\R1").Where(d => d.Mounted).Select(d => d.Path));
            // A backup folder that holds no files gives 412.
            Assert.Equal(HttpStatusCode.PreconditionFailed, _api.Send(HttpMethod.Put, "rbx/servers/" + ex2013 + "/restore", _token, new { ServerId = ex2013, BackupPath = @"D:\R1\None", RestorePath = @"E:\R1" }).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, _api.Send(HttpMethod.Put, "rbx/servers/" + ServerId("edge-01") + "/restore", _token, restore).StatusCode);

            // Running an analysis of ex2010-01 first puts another server's entries in the log, so
            // the next assertion shows that the Logging route returns only the entries of the
            // server named in its path.
            Analyze(ServerId("ex2010-01"), @"D:\R1", "&IsCleanShutdownLogToBackup=true");
            var log = ApiFixture.Json(_api.Send(HttpMethod.Get, "rbx/servers/" + ex2013 + "/Logging", _token));
            Assert.Contains(log, e => ((string)e["Message"]).StartsWith("Restored MB1"));
            Assert.All(log, e => Assert.Equal(ex2013, (int)e["ServerId"]));
        }
    }
}
