/*
 * Looks up and checks the Exchange server roles of organisations in exchange_server_roles. One
 * method picks an organisation's default role; the other confirms that a role id exists and turns
 * a missing one into a 400 response.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;
    using BRARENEX.Workflow.Apis.Models.ExchangeServer;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Exchange configuration transaction over the panel database: the organisations' Exchange server roles.
    /// </summary>
    public class ExgConfTransaction : ServicesBaseTransaction, IExgConfTransaction
    {
        /// <inheritdoc />
        public int? GetCustomerDefaultExchangeServer(GetExchangeServerInputDto input)
        {
            // is_default desc puts the default role first, and ties go to the lowest
            // server_role_id. The result is null when the organisation has no role. The input
            // object itself supplies @OrganizationId.
            return Db.ExecuteScalar<int?>(
                "select server_role_id from exchange_server_roles where organization_id = @OrganizationId order by is_default desc, server_role_id limit 1", input);
        }

        /// <inheritdoc />
        public bool ValidateExchangeServer(int exgServerId)
        {
            // A missing role raises HttpResponseException with status 400 and the
            // OrgExchangeServerNotFound message, so the method never returns false.
            if (!Db.ExecuteScalar<bool>("select exists (select 1 from exchange_server_roles where server_role_id = @exgServerId)", new { exgServerId }))
            {
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.BadRequest) { Content = new StringContent(BRARENEX.Common.Resources.Messages.OrgExchangeServerNotFound) });
            }

            return true;
        }
    }
}
