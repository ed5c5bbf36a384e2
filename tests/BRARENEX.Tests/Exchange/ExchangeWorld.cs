namespace BRARENEX.Tests.Exchange
{
    using System.Net.Http;
    using System.Threading;
    using BRARENEX.Workflow.Apis;
    using Newtonsoft.Json.Linq;
    using Stubs.Exchange;

    /// <summary>
    /// The Exchange stand-in as the tests find it: the seed organisation Contoso (1001) with its accepted domain, the
    /// administrator and topology; accounts with names of their own for each test.
    /// </summary>
    internal static class ExchangeWorld
    {
        public const int Contoso = 1001;
        public const string Administrator = "EXCHANGE\\Administrator";
        public const string Password = "Exch@nge123";
        private static int _next;

        static ExchangeWorld()
        {
            var exchange = ExchangeStandIn.Instance;
            exchange.SetAdministrator(Administrator, Password);
            exchange.Servers.Add(new ExchangeServerInfo { Name = "EXMBX01", Fqdn = "exmbx01.exchange.local", ServerFlags = (int)ServerRole.Mailbox });
            exchange.Servers.Add(new ExchangeServerInfo { Name = "EXCAS01", Fqdn = "excas01.exchange.local", ServerFlags = (int)ServerRole.ClientAccess });
            exchange.DomainControllers.Add(new ExchangeServerInfo { Name = "DC01", Fqdn = "dc01.exchange.local" });
            exchange.PublicFolderServers.Add(new ExchangeServerInfo { Name = "EXMBX01", Fqdn = "exmbx01.exchange.local", ServerFlags = (int)ServerRole.Mailbox });
            exchange.Tenant(Contoso).AddAcceptedDomain("contoso.local");
        }

        public static ExchangeTenant Tenant => ExchangeStandIn.Instance.Tenant(Contoso);

        /// <summary>
        /// A new directory account of the organisation.
        /// </summary>
        public static string Account(string prefix, int organizationId = Contoso)
        {
            var name = prefix + Interlocked.Increment(ref _next);
            ExchangeStandIn.Instance.AddAccount(organizationId, name, name);
            return name;
        }

        /// <summary>
        /// A new room mailbox of Contoso; its id.
        /// </summary>
        public static int RoomMailbox(ApiFixture api, string token, out string name)
        {
            name = Account("room");
            var created = api.Send(HttpMethod.Post, "exchange/resource-mailboxes", token, new { OrganizationID = Contoso, SamAccountName = name, DisplayName = "Room " + name });
            return (int)JObject.Parse(created.Content.ReadAsStringAsync().Result)["Id"];
        }

        /// <summary>
        /// A new user mailbox of Contoso in the stand-in; its alias.
        /// </summary>
        public static string UserMailbox()
        {
            var name = Account("user");
            Tenant.NewRecipient(RecipientType.UserMailbox, name, "User " + name);
            return name;
        }
    }
}
