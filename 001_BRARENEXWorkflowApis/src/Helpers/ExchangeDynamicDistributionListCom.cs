namespace BRARENEX.Workflow.Apis.Helpers
{
    using System;
    using System.Collections.Generic;
    using BRARENEX.DAL;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using Stubs.Exchange;

    /// <summary>
    /// Makes, deletes and grants dynamic distribution lists: their records in exchange_recipients (the connection
    /// string of the settings) and their state in the organisation's Exchange. A refused grant throws.
    /// </summary>
    public class ExchangeDynamicDistributionListCom
    {
        private readonly DataContext _db = new DataContext();

        /// <summary>
        /// Creates the list in the organisation's Exchange and records it: {Success, Message, DistributionListId, PrimarySmtpAddress}.
        /// </summary>
        public object AddExchangeDynamicDistributionList(ExchangeDynamicListDto input)
        {
            if (!_db.ExecuteScalar<bool>("select exists (select 1 from organizations where organization_id = @OrganizationId)", input))
            {
                return new { Success = false, Message = "The organisation " + input.OrganizationId + " does not exist." };
            }

            try
            {
                var list = ExchangeStandIn.Instance.Tenant(input.OrganizationId).NewRecipient(RecipientType.DynamicDistributionGroup, input.Alias, input.DisplayName);
                var id = _db.ExecuteScalar<int>(
                    "insert into exchange_recipients (organization_id, recipient_type, sam_account_name, display_name, email_address) " +
                    "values (@OrganizationId, 'DynamicDistributionGroup', @Alias, @DisplayName, @PrimarySmtpAddress) returning recipient_id",
                    new { input.OrganizationId, input.Alias, list.DisplayName, list.PrimarySmtpAddress });
                return new { Success = true, Message = string.Empty, DistributionListId = id, list.PrimarySmtpAddress };
            }
            catch (ExchangeException e)
            {
                return new { Success = false, e.Message };
            }
        }

        /// <summary>
        /// Deletes the list when the API user may act on its organisation.
        /// </summary>
        public void DeleteExchangeDynamicDistributionList(int listId, int apiUserId)
        {
            var list = Find(listId);
            if (!_db.ExecuteScalar<bool>("select can_access_organization(@OrganizationID, @apiUserId)", new { list.OrganizationID, apiUserId }))
            {
                throw new UnauthorizedAccessException("The caller may not act on the organisation of the list.");
            }

            OnList(listId, (tenant, alias) => tenant.Remove(alias));
            _db.Execute("delete from exchange_recipients where recipient_id = @listId", new { listId });
        }

        /// <summary>
        /// Adds senders the list accepts mail from only.
        /// </summary>
        public void AddDynamicListAcceptedSenders(int listId, List<string> recipients) => OnList(listId, (t, a) => t.AddToList(a, ExchangeLists.AcceptMessagesOnlyFrom, recipients));

        /// <summary>
        /// Removes accepted senders.
        /// </summary>
        public void RemoveDynamicListAcceptedSenders(int listId, List<string> recipients) => OnList(listId, (t, a) => t.RemoveFromList(a, ExchangeLists.AcceptMessagesOnlyFrom, recipients));

        /// <summary>
        /// Adds senders the list rejects.
        /// </summary>
        public void AddDynamicListRejectedSenders(int listId, List<string> recipients) => OnList(listId, (t, a) => t.AddToList(a, ExchangeLists.RejectMessagesFrom, recipients));

        /// <summary>
        /// Removes rejected senders.
        /// </summary>
        public void RemoveDynamicListRejectedSenders(int listId, List<string> recipients) => OnList(listId, (t, a) => t.RemoveFromList(a, ExchangeLists.RejectMessagesFrom, recipients));

        /// <summary>
        /// Adds users who may send on behalf of the list.
        /// </summary>
        public void AddDynamicListSendOnBehalfUsers(int listId, List<string> recipients) => OnList(listId, (t, a) => t.AddToList(a, ExchangeLists.GrantSendOnBehalfTo, recipients));

        /// <summary>
        /// Removes users who may send on behalf of the list.
        /// </summary>
        public void RemoveDynamicListSendOnBehalfUsers(int listId, List<string> recipients) => OnList(listId, (t, a) => t.RemoveFromList(a, ExchangeLists.GrantSendOnBehalfTo, recipients));

        /// <summary>
        /// Adds users who may send as the list.
        /// </summary>
        public void AddDynamicListSendAsPermission(int listId, List<string> recipients) => OnList(listId, (t, a) => t.AddToList(a, ExchangeLists.SendAs, recipients));

        /// <summary>
        /// Removes users who may send as the list.
        /// </summary>
        public void RemoveDynamicListSendAsPermission(int listId, List<string> recipients) => OnList(listId, (t, a) => t.RemoveFromList(a, ExchangeLists.SendAs, recipients));

        /// <summary>
        /// The result of the call on the list in its organisation's Exchange.
        /// </summary>
        internal T OnList<T>(int listId, Func<ExchangeTenant, string, T> call)
        {
            var list = Find(listId);
            return call(ExchangeStandIn.Instance.Tenant(list.OrganizationID), list.SamAccountName);
        }

        private void OnList(int listId, Action<ExchangeTenant, string> call) => OnList(listId, (t, a) => { call(t, a); return 0; });

        private ExgMailboxDto Find(int listId)
        {
            return _db.QueryFirstOrDefault<ExgMailboxDto>(
                "select recipient_id as mailbox_id, organization_id, sam_account_name from exchange_recipients where recipient_id = @listId and recipient_type = 'DynamicDistributionGroup'", new { listId })
                ?? throw new KeyNotFoundException("The dynamic distribution list " + listId + " does not exist.");
        }
    }
}
