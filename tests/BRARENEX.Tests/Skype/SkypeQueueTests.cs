/*
 * Drives the skype/queues routes and checks each change both through the API and on the server
 * reached through LyncServer. Add creates a queue with one application path and returns its id,
 * and the tests then read, update and delete that queue. A second user made by UsersTests is used
 * to show that one user cannot reach another user's queue. LyncServer.Settings is static and
 * shared with SkypeUserTests, so both constructors set it to the same value.
 */
namespace BRARENEX.Tests.Skype
{
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Tests.Api;
    using Lync;
    using Xunit;

    [Collection("api")]
    public class SkypeQueueTests
    {
        private const string Queues = "skype/queues";

        private readonly ApiFixture _api;
        private readonly string _token;

        public SkypeQueueTests(ApiFixture api)
        {
            _api = api;
            _token = api.SignIn();
            // The static setting is assigned only when it differs, so both classes leave it at one
            // value.
            if (LyncServer.Settings != SkypeUserTests.Servers)
            {
                LyncServer.Settings = SkypeUserTests.Servers;
            }
        }

        /// <summary>
        /// A new connection is made on every access, so each check reads the server's current
        /// state.
        /// </summary>
        private static LyncServer Server => LyncServer.Connect("127.0.0.1", "lyncadmin:Lync#2024");

        private int Add(string name, string path = @"C:\Queues\Sales.wav")
        {
            // The body holds one part with an absolute path; the route must answer 201 with the
            // new id as its whole body.
            var added = _api.Send(HttpMethod.Post, Queues, _token, new { ResponseQueueName = name, SkypeQueueParts = new[] { new { ApplicationPath = path } } });
            Assert.Equal(HttpStatusCode.Created, added.StatusCode);
            return (int)ApiFixture.Json(added);
        }

        [Fact]
        public void QueueIsAddedListedReadUpdatedAndDeleted()
        {
            var id = Add("Sales");
            // The server queue holds exactly the one path that was posted.
            Assert.Equal(new[] { @"C:\Queues\Sales.wav" }, Server.GetQueue("Sales"));
            Assert.Contains(ApiFixture.Json(_api.Send(HttpMethod.Get, Queues + "?UserId=1", _token)), q => (int)q["SkypeQueueId"] == id);
            Assert.Equal("Sales", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, Queues + "/" + id, _token))["ResponseQueueName"]);

            // The update goes to the queue of the route, whatever id the body carries.
            var update = new { SkypeQueueId = 999999, ResponseQueueName = "Sales", Description = "Second line", SkypeQueueParts = new[] { new { ApplicationPath = @"C:\Queues\Second.wav" } } };
            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Put, Queues + "/" + id + "/properties", _token, update).StatusCode);
            Assert.Equal("Second line", (string)ApiFixture.Json(_api.Send(HttpMethod.Get, Queues + "/" + id + "/properties", _token))["Description"]);
            Assert.Equal(new[] { @"C:\Queues\Second.wav" }, Server.GetQueue("Sales"));

            Assert.Equal(HttpStatusCode.OK, _api.Send(HttpMethod.Delete, Queues + "/" + id, _token).StatusCode);
            // After the delete the queue is gone from the server, and the API answers 404 for its
            // id.
            Assert.Null(Server.GetQueue("Sales"));
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, Queues + "/" + id, _token).StatusCode);
        }

        [Fact]
        public void QueueAddRefusesABadApplicationPathAndATakenName()
        {
            Add("Support");
            // A relative application path is refused with 400.
            var refused = _api.Send(HttpMethod.Post, Queues, _token, new { ResponseQueueName = "Other", SkypeQueueParts = new[] { new { ApplicationPath = "queues/other.wav" } } });
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
            // " support " clashes with "Support", so names are compared trimmed and without regard
            // to case.
            Assert.Equal(HttpStatusCode.Conflict, _api.Send(HttpMethod.Post, Queues, _token, new { ResponseQueueName = " support " }).StatusCode);
            Assert.Null(Server.GetQueue("Other"));
        }

        [Fact]
        public void AnotherUsersQueueIsNeitherShownNorChangedNorDeleted()
        {
            var id = Add("Billing");
            UsersTests.CreateClient(_api, _token, "queuestranger");
            var stranger = _api.SignIn("queuestranger", UsersTests.Password);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, Queues + "/" + id, stranger).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Get, Queues + "/" + id + "/properties", stranger).StatusCode);
            // Reads and deletes by the stranger answer 404, but the update answers 401.
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Send(HttpMethod.Put, Queues + "/" + id + "/properties", stranger, new { ResponseQueueName = "Billing", Description = "x" }).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _api.Send(HttpMethod.Delete, Queues + "/" + id, stranger).StatusCode);
            Assert.NotNull(Server.GetQueue("Billing"));
            // The description column stays null, so the refused update stored nothing.
            Assert.Null(_api.Db.ExecuteScalar<string>("select description from skype_queues where skype_queue_id = @id", new { id }));
        }
    }
}
