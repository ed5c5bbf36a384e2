namespace BRARENEX.Tests.Exchange
{
    using System.Linq;
    using System.Net.Http;
    using System.Threading;
    using BRARENEX.Workflow.Apis;
    using Newtonsoft.Json.Linq;
    using Stubs.Exchange;

    /// <summary>
    /// The Exchange stand-in as the tests find it, from the service's App_Data/exchange-standin.json: the seed organisation
    /// Contoso (1001) with its accepted domain and group, the administrator and topology; accounts with names of their own for each test.
    /// </summary>
    internal static class ExchangeWorld
    {
        public const int Contoso = 1001;
        public const string Administrator = "EXCHANGE\\Administrator";
        public const string Password = "Exch@nge123";
        private static int _next;

        public static ExchangeTenant Tenant => ExchangeStandIn.Instance.Tenant(Contoso);

        /// <summary>
        /// A name of its own.
        /// </summary>
        public static string Name(string prefix) => prefix + Interlocked.Increment(ref _next);

        /// <summary>
        /// A new directory account of the organisation.
        /// </summary>
        public static string Account(string prefix, int organizationId = Contoso)
        {
            var name = Name(prefix);
            ExchangeStandIn.Instance.AddAccount(organizationId, name, name);
            return name;
        }

        /// <summary>
        /// A new customer user who signs in with the password, in the organisation (none when 0), with the roles; its token.
        /// </summary>
        public static string User(ApiFixture api, int organizationId, params int[] roles)
        {
            var name = Name("customer");
            api.Db.Execute(
                "with u as (insert into users (user_name, password_hash, role_id, org_id, owner_id) values (@name, @hash, 4, @organizationId, 1) returning user_id) " +
                "insert into user_roles (user_id, role_id) select user_id, r from u, unnest(@roles) as r",
                new { name, hash = BRARENEX.Workflow.Apis.Transactions.TokenTransaction.HashPassword("Customer@123"), organizationId, roles = new[] { 4 }.Concat(roles).ToArray() });
            return api.SignIn(name, "Customer@123");
        }

        /// <summary>
        /// A new organisation created by the administrator, with a member user of its own (organization_users, users.org_id).
        /// </summary>
        public static int Organization(ApiFixture api)
        {
            return api.Db.ExecuteScalar<int>(
                "with o as (insert into organizations (organization_name, created_by) values (@name, 1) returning organization_id), " +
                "u as (insert into users (user_name, password_hash, role_id, org_id) select @name, '', 4, organization_id from o returning user_id, org_id) " +
                "insert into organization_users (organization_id, user_id, created_by) select org_id, user_id, 1 from u returning organization_id",
                new { name = Name("org") });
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
        /// The message of a refusal: the plain text body, or the Message of an error body.
        /// </summary>
        public static string Text(HttpResponseMessage response)
        {
            var text = response.Content.ReadAsStringAsync().Result;
            return text.StartsWith("{") ? (string)JObject.Parse(text)["Message"] : text;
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
