// Stand-in for the client of the other panel service ("BRARENEX Panels") that WorkFlow reaches over HTTP,
// which is not on these machines: it answers in process from the same PostgreSQL database (users,
// load_balancers, tiers, billing_profiles) and keeps the document hand-overs it is told of in memory.
namespace BRARENEX.Workflow.Apis.Http
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Threading.Tasks;
    using Dapper;
    using Npgsql;

    /// <summary>
    /// The panel service's answers about users, load balancers, tiers and organisation users.
    /// </summary>
    public class WorkFlow
    {
        private static readonly ConcurrentDictionary<int, bool> DocsOwnerShipUpdated = new ConcurrentDictionary<int, bool>();

        /// <summary>
        /// The panel database: the "BRARENEX" connection string unless set.
        /// </summary>
        public static string ConnectionString { get; set; } = ConfigurationManager.ConnectionStrings["BRARENEX"]?.ConnectionString;

        /// <summary>
        /// The API user; its UserDetail is null when the user is unknown.
        /// </summary>
        public Task<ApiUserResponse> GetAPIUserByIdAsync(int userId)
        {
            return Task.FromResult(new ApiUserResponse
            {
                UserDetail = Query<ApiUserDetail>(
                    "select user_id as UserId, org_id as OrgId, load_balancer_id as LoadBalancerId from users where user_id = @userId",
                    new { userId }).FirstOrDefault()
            });
        }

        /// <summary>
        /// The load balancer, or null when it is unknown.
        /// </summary>
        public Task<LoadBalancerResponse> GetLoadBalancerByIdAsync(int loadBalancerId)
        {
            return Task.FromResult(Query<LoadBalancerResponse>(
                "select default_organization_id as DefaultOrganizationId from load_balancers where load_balancer_id = @loadBalancerId",
                new { loadBalancerId }).FirstOrDefault());
        }

        /// <summary>
        /// Puts the user on the tier, or on the default tier when the tier is unknown; the tier applied comes back in tierKey.
        /// </summary>
        public object SetUserDefaultTier(int userId, int orgId, int tierId, int apiUserId, out int? tierKey)
        {
            tierKey = Query<int?>(
                "update users set tier_id = coalesce((select tier_id from tiers where tier_id = @tierId), (select tier_id from tiers where is_default)) " +
                "where user_id = @userId returning tier_id",
                new { userId, tierId }).FirstOrDefault();
            return tierKey;
        }

        /// <summary>
        /// The principal user's details and the users of its organisation (the principal alone when it has none).
        /// </summary>
        public Task<HCOrganizationUserDetailsDto> GetOrganizationUserDetailsAsync(int principalUserId)
        {
            var details = Query<HCOrganizationUserDetailsDto>(
                "select true as IsSuccess, first_name as FirstName, last_name as LastName, microsoft_tenent_id as MicrosoftTenentId, " +
                "(select plan_price from billing_profiles b where b.user_id = u.user_id and b.is_default) as PlanPrice, " +
                "(select count(*)::int from users c where c.owner_id = u.user_id) as NoOfCustomers from users u where user_id = @principalUserId",
                new { principalUserId }).FirstOrDefault() ?? new HCOrganizationUserDetailsDto();
            details.Users = Query<HCOrganizationUserDto>(
                "select email as Email, email is not null as IsEmailOn from users o where o.user_id = @principalUserId " +
                "or (o.org_id <> 0 and o.org_id = (select org_id from users where user_id = @principalUserId)) order by o.user_id",
                new { principalUserId });
            return Task.FromResult(details);
        }

        /// <summary>
        /// Hands the user's documents over to the caller's organisation.
        /// </summary>
        public void UpdateDocsOwnerShip(int userId)
        {
            DocsOwnerShipUpdated[userId] = true;
        }

        private static List<T> Query<T>(string sql, object param)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            {
                return connection.Query<T>(sql, param).ToList();
            }
        }
    }

    /// <summary>
    /// The panel service's answer about an API user.
    /// </summary>
    public class ApiUserResponse
    {
        public ApiUserDetail UserDetail { get; set; }
    }

    /// <summary>
    /// An API user: id, organisation and load balancer.
    /// </summary>
    public class ApiUserDetail
    {
        public int UserId { get; set; }

        public int OrgId { get; set; }

        public int? LoadBalancerId { get; set; }
    }

    /// <summary>
    /// A load balancer and its default organisation.
    /// </summary>
    public class LoadBalancerResponse
    {
        public int DefaultOrganizationId { get; set; }
    }

    /// <summary>
    /// A principal user's details and its organisation's users; also the outcome of a Microsoft profile update.
    /// </summary>
    public class HCOrganizationUserDetailsDto
    {
        public bool IsSuccess { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public decimal? PlanPrice { get; set; }

        public decimal? AddUpdatedPlanPrice { get; set; }

        public int? NoOfCustomers { get; set; }

        public int? AddUpdatedNoOfCustomers { get; set; }

        public string MicrosoftTenentId { get; set; }

        public List<HCOrganizationUserDto> Users { get; set; }
    }

    /// <summary>
    /// A user of an organisation and whether it takes mail.
    /// </summary>
    public class HCOrganizationUserDto
    {
        public string Email { get; set; }

        public bool? IsEmailOn { get; set; }
    }
}
