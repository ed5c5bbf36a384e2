namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.Exchange;

    /// <summary>
    /// The reads and rule changes of dynamic distribution lists in Exchange (ExchangeDynamicDistributionListCom makes,
    /// deletes and grants); a call on an unknown list or recipient throws.
    /// </summary>
    public interface IExchangeDynamicDistributionListTransaction
    {
        /// <summary>
        /// The list's rules (recipient filter).
        /// </summary>
        ExchangeDynamicListRulesDto GetDynamicListRules(int distributionListId);

        /// <summary>
        /// The list's advanced properties.
        /// </summary>
        ExchangeDynamicListAdvPropDto GetDynamicListAdvProp(int distributionListId);

        /// <summary>
        /// Writes the rules that are given.
        /// </summary>
        void UpdateDynamicListRules(int distributionListId, ExchangeDynamicListRulesDto rules);

        /// <summary>
        /// Clears the named rule.
        /// </summary>
        void RemoveDynamicListRule(int distributionListId, ExchangeDynamicListRuleRemoveDto rule);

        /// <summary>
        /// Writes the advanced properties that are given.
        /// </summary>
        void UpdateDynamicListAdvProp(int distributionListId, ExchangeDynamicListAdvPropDto properties);

        /// <summary>
        /// The list's addresses, the primary first.
        /// </summary>
        List<string> GetDynamicListEmailAddresses(int distributionListId);

        /// <summary>
        /// Adds an address: {Success, Message}.
        /// </summary>
        object AddDynamicListEmailAddress(int distributionListId, string emailAddress);

        /// <summary>
        /// Removes an address.
        /// </summary>
        void DeleteDynamicListEmailAddress(int distributionListId, string emailAddress);

        /// <summary>
        /// Makes an address the primary one: {Success, Message}.
        /// </summary>
        object SetDynamicListPrimaryEmailAddress(int distributionListId, string emailAddress);

        /// <summary>
        /// The senders the list accepts mail from only.
        /// </summary>
        List<ExchangeRecipientDto> GetDynamicListAcceptedSenders(int distributionListId);

        /// <summary>
        /// The senders the list rejects.
        /// </summary>
        List<ExchangeRecipientDto> GetDynamicListRejectedSenders(int distributionListId);

        /// <summary>
        /// The users who may send on behalf of the list.
        /// </summary>
        List<ExchangeRecipientDto> GetDynamicListSendOnBehalfUsers(int distributionListId);

        /// <summary>
        /// The users who may send as the list.
        /// </summary>
        List<ExchangeRecipientDto> GetDynamicListSendAsPermission(int distributionListId);
    }
}
