/*
 * Builds the service once for the whole test run. It recreates a PostgreSQL database, loads the
 * program's schema and seed scripts, and registers the Web API routes into an in-memory
 * HttpServer. Tests get an HttpClient, a DataContext and the mail pickup folder. SignIn and Send
 * wrap the client with a bearer token and a JSON body, while Json and LastMailTo read results
 * back. ApiCollection makes xUnit share this one instance, and its database, across every class in
 * the "api" collection.
 */
namespace BRARENEX.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Web.Http;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis;
    using Dapper;
    using Npgsql;
    using Newtonsoft.Json.Linq;
    using Xunit;

    /// <summary>
    /// The service as the program joins it (WebApiConfig.Register) over a fresh database loaded from
    /// App_Data/schema.sql and seed.sql.
    /// </summary>
    public class ApiFixture : IDisposable
    {
        public const string AdminPassword = "Admin@123";

        private const string Server = "Host=127.0.0.1;Port=5432;Username=brarenex;Password=brarenex;Pooling=false";
        /// <summary>
        /// BRARENEX_TEST_DB overrides the database name, which falls back to brarenex_tests when
        /// the variable is unset.
        /// </summary>
        private static readonly string DatabaseName = Environment.GetEnvironmentVariable("BRARENEX_TEST_DB") ?? "brarenex_tests";

        public ApiFixture()
        {
            // Connects to the postgres database, because a database cannot be dropped over a
            // connection to itself.
            using (var connection = new NpgsqlConnection(Server + ";Database=postgres"))
            {
                // "with (force)" ends other sessions on the old database so that the drop goes
                // through.
                connection.Execute("drop database if exists " + DatabaseName + " with (force)");
                connection.Execute("create database " + DatabaseName);
            }

            // Both static connection strings point at the new database before the server is built.
            DataContext.ConnectionString = Server + ";Database=" + DatabaseName;
            BRARENEX.Workflow.Apis.Http.WorkFlow.ConnectionString = DataContext.ConnectionString;
            var appData = Path.Combine(FindRoot(), "001_BRARENEXWorkflowApis", "App_Data");
            using (var connection = new NpgsqlConnection(DataContext.ConnectionString))
            {
                // The schema script runs before the seed script, so the seeded rows have their
                // tables.
                connection.Execute(File.ReadAllText(Path.Combine(appData, "schema.sql")));
                connection.Execute(File.ReadAllText(Path.Combine(appData, "seed.sql")));
            }

            var config = new HttpConfiguration();
            WebApiConfig.Register(config);
            config.EnsureInitialized();
            // With HttpServer as the handler, requests go straight into the Web API pipeline with
            // no network; the base address only completes the relative URLs.
            Client = new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
            MailFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Mail");
        }

        public HttpClient Client { get; }

        public string MailFolder { get; }

        public DataContext Db { get; } = new DataContext();

        /// <summary>
        /// Signs in through POST auth-tokens and returns the token.
        /// </summary>
        public string SignIn(string userName = "admin", string password = AdminPassword)
        {
            // A response with no Token field gives null, which the tests use to check a refused
            // sign-in.
            var response = Client.PostAsJsonAsync("auth-tokens", new { UserName = userName, Password = password }).Result;
            return (string)JObject.Parse(response.Content.ReadAsStringAsync().Result)["Token"];
        }

        public HttpResponseMessage Send(HttpMethod method, string url, string token = null, object body = null)
        {
            var request = new HttpRequestMessage(method, url);
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            if (body != null)
            {
                // The body is serialized by its runtime type, so anonymous objects send their
                // properties as JSON.
                request.Content = new ObjectContent(body.GetType(), body, new System.Net.Http.Formatting.JsonMediaTypeFormatter());
            }

            return Client.SendAsync(request).Result;
        }

        /// <summary>
        /// The text of the last mail written to the pickup folder for the address.
        /// </summary>
        public string LastMailTo(string email)
        {
            // Files are sorted oldest first, so Last picks the newest mail whose text holds the To
            // line, and it throws if none matches.
            return new DirectoryInfo(MailFolder).GetFiles("*.eml").OrderBy(f => f.LastWriteTimeUtc)
                .Select(f => File.ReadAllText(f.FullName)).Last(text => text.Contains("To: " + email));
        }

        public static JToken Json(HttpResponseMessage response)
        {
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            Client.Dispose();
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the output folder until it finds BRARENEX.sln; if none exists, Parent
            // reaches null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "BRARENEX.sln")))
            {
                dir = dir.Parent;
            }

            return dir.FullName;
        }
    }

    /// <summary>
    /// xUnit creates one ApiFixture for all classes marked [Collection("api")], runs them one at a
    /// time, and disposes it after the last one.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
