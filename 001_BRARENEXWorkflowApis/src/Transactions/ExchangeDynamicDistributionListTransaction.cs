/*
 * Reads and changes a dynamic distribution list in Exchange through
 * ExchangeDynamicDistributionListCom.OnList. OnList takes the list id and a callback that receives
 * an ExchangeTenant and a string. Reads return the callback's value directly. Writes go through
 * the private OnList wrapper, while address additions and primary-address changes go through
 * Result, which turns an ExchangeException into an object with Success false. Only the
 * primary-address change also writes to the panel database.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System;
    using System.Collections.Generic;
    using AutoMapper;
    using BRARENEX.Workflow.Apis.Helpers;
    using BRARENEX.Workflow.Apis.Models.Exchange;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;
    using Stubs.Exchange;

    /// <summary>
    /// The reads and rule changes of dynamic distribution lists, in their organisation's Exchange.
    /// </summary>
    public class ExchangeDynamicDistributionListTransaction : ServicesBaseTransaction, IExchangeDynamicDistributionListTransaction
    {
        /// <summary>
        /// One instance per transaction object, shared by every member below.
        /// </summary>
        private readonly ExchangeDynamicDistributionListCom _lists = new ExchangeDynamicDistributionListCom();

        /// <inheritdoc />
        public ExchangeDynamicListRulesDto GetDynamicListRules(int distributionListId) => _lists.OnList(distributionListId, (t, a) => t.Read<ExchangeDynamicListRulesDto>(a));

        /// <inheritdoc />
        public ExchangeDynamicListAdvPropDto GetDynamicListAdvProp(int distributionListId) => _lists.OnList(distributionListId, (t, a) => t.Read<ExchangeDynamicListAdvPropDto>(a));

        /// <inheritdoc />
        public void UpdateDynamicListRules(int distributionListId, ExchangeDynamicListRulesDto rules) => OnList(distributionListId, (t, a) => t.Set(a, rules));

        /// <inheritdoc />
        public void RemoveDynamicListRule(int distributionListId, ExchangeDynamicListRuleRemoveDto rule)
        {
            // The rule name must match a public property of ExchangeDynamicListRulesDto, checked
            // by reflection and case-sensitively. An unknown name throws ArgumentException before
            // Exchange is contacted.
            if (typeof(ExchangeDynamicListRulesDto).GetProperty(rule.RuleName) == null)
            {
                throw new ArgumentException("There is no rule " + rule.RuleName + ".");
            }

            // The validated name is passed to Clear as text.
            OnList(distributionListId, (t, a) => t.Clear(a, rule.RuleName));
        }

        /// <inheritdoc />
        public void UpdateDynamicListAdvProp(int distributionListId, ExchangeDynamicListAdvPropDto properties) => OnList(distributionListId, (t, a) => t.Set(a, properties));

        /// <inheritdoc />
        public List<string> GetDynamicListEmailAddresses(int distributionListId) => _lists.OnList(distributionListId, (t, a) => new List<string>(t.Get(a).EmailAddresses));

        /// <inheritdoc />
        public object AddDynamicListEmailAddress(int distributionListId, string emailAddress) => Result(distributionListId, (t, a) => t.AddAddress(a, emailAddress));

        /// <inheritdoc />
        public void DeleteDynamicListEmailAddress(int distributionListId, string emailAddress) => OnList(distributionListId, (t, a) => t.RemoveAddress(a, emailAddress));

        /// <inheritdoc />
        public object SetDynamicListPrimaryEmailAddress(int distributionListId, string emailAddress)
        {
            // Because Result catches ExchangeException, a rejected change returns an object with
            // Success false instead of throwing.
            var result = Result(distributionListId, (t, a) => t.SetPrimaryAddress(a, emailAddress));
            // The anonymous result has no nameable type, so it is read through dynamic. When ok is
            // false the where clause matches nothing, so the stored address changes only after
            // Exchange accepted the new one.
            Db.Execute("update exchange_recipients set email_address = @emailAddress where recipient_id = @distributionListId and @ok", new { emailAddress, distributionListId, ok = ((dynamic)result).Success });
            // The same object is returned whether or not a row was updated.
            return result;
        }

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetDynamicListAcceptedSenders(int distributionListId) => GetList(distributionListId, ExchangeLists.AcceptMessagesOnlyFrom);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetDynamicListRejectedSenders(int distributionListId) => GetList(distributionListId, ExchangeLists.RejectMessagesFrom);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetDynamicListSendOnBehalfUsers(int distributionListId) => GetList(distributionListId, ExchangeLists.GrantSendOnBehalfTo);

        /// <inheritdoc />
        public List<ExchangeRecipientDto> GetDynamicListSendAsPermission(int distributionListId) => GetList(distributionListId, ExchangeLists.SendAs);

        /// <summary>
        /// Maps the tenant's list entries to ExchangeRecipientDto with AutoMapper's static Mapper.
        /// List names come from ExchangeLists.
        /// </summary>
        private List<ExchangeRecipientDto> GetList(int distributionListId, string list) =>
            _lists.OnList(distributionListId, (t, a) => Mapper.Map<List<ExchangeRecipientDto>>(t.GetList(a, list)));

        /// <summary>
        /// Adapts an Action to the value-returning callback that OnList expects by returning 0,
        /// which is discarded.
        /// </summary>
        private void OnList(int distributionListId, Action<ExchangeTenant, string> call) => _lists.OnList(distributionListId, (t, a) => { call(t, a); return 0; });

        /// <summary>
        /// Turns the outcome into an anonymous object with Success and Message. Only
        /// ExchangeException is caught, so other errors still propagate.
        /// </summary>
        private object Result(int distributionListId, Action<ExchangeTenant, string> call)
        {
            try
            {
                OnList(distributionListId, call);
                // Message is empty on success so the object always carries both properties.
                return new { Success = true, Message = string.Empty };
            }
            catch (ExchangeException e)
            {
                // e.Message supplies the Message property, whose name is inferred from the member
                // name.
                return new { Success = false, e.Message };
            }
        }
    }
}
