/*
 * Answers Azure queries for a server role by reading the role's credentials from its settings and
 * connecting to AzureManagement.Instance. Every call that needs credentials goes through Read,
 * which connects, applies the caller's read to the account and turns the outcome into a
 * MicrosoftAzureResultDto with an HTTP status code. Only GetAzureRegions skips credentials.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using BRARENEX.Workflow.Apis.Models.MicrosoftAzure;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Stubs.MicrosoftOnline;

    /// <summary>
    /// Azure management (its stand-in), reached with the credential of the server role's settings (server_role_settings).
    /// </summary>
    public class MicrosoftAzureTransaction : ServicesBaseTransaction, IMicrosoftAzureTransaction
    {
        /// <inheritdoc />
        public MicrosoftAzureResultDto GetMicrosoftAzureSettings(MicrosoftAzureDto input)
        {
            return Read(input.ServerRoleId, account => account.GetDetail(input.Action));
        }

        /// <inheritdoc />
        public MicrosoftAzureResultDto GetAzureOsTemplateSettings(int serverRoleId, AzureOsTemplateDto input)
        {
            // A null or empty region returns every template. ToList runs the filter inside Read's
            // try, so Data holds a finished list.
            return Read(serverRoleId, account => account.OsTemplates.Where(t => string.IsNullOrEmpty(input.Region) || t.Regions.Contains(input.Region)).ToList());
        }

        /// <inheritdoc />
        public MicrosoftAzureResultDto GetAzureRegions()
        {
            // Regions need no credentials, so no role settings are read.
            return new MicrosoftAzureResultDto { Status = (int)HttpStatusCode.OK, Data = AzureManagement.Instance.Regions };
        }

        /// <inheritdoc />
        public MicrosoftAzureResultDto GetAzureSpendings(int serverRoleId)
        {
            return Read(serverRoleId, account => account.Spendings);
        }

        /// <summary>
        /// The read delegate runs inside the try, so an UnauthorizedAccessException or
        /// KeyNotFoundException it raises also becomes a 401 or 404 result. Any other exception
        /// passes to the caller.
        /// </summary>
        private MicrosoftAzureResultDto Read(int serverRoleId, Func<AzureAccount, object> read)
        {
            var settings = Office365Data.RoleSettings(Db, serverRoleId);
            // ClientId alone decides whether the role has Azure credentials; without it the answer
            // is 404 and no connection is tried.
            if (!settings.TryGetValue("ClientId", out var clientId))
            {
                return new MicrosoftAzureResultDto { Status = (int)HttpStatusCode.NotFound, Message = "The server role " + serverRoleId + " has no Azure credentials." };
            }

            // The secret and the subscription id are optional here and stay at their default when
            // absent; Connect receives them as they are.
            settings.TryGetValue("ClientSecret", out var clientSecret);
            settings.TryGetValue("SubscriptionId", out var subscriptionId);
            try
            {
                return new MicrosoftAzureResultDto { Status = (int)HttpStatusCode.OK, Data = read(AzureManagement.Instance.Connect(clientId, clientSecret, subscriptionId)) };
            }
            catch (UnauthorizedAccessException ex)
            {
                return new MicrosoftAzureResultDto { Status = (int)HttpStatusCode.Unauthorized, Message = ex.Message };
            }
            catch (KeyNotFoundException ex)
            {
                return new MicrosoftAzureResultDto { Status = (int)HttpStatusCode.NotFound, Message = ex.Message };
            }
        }
    }
}
