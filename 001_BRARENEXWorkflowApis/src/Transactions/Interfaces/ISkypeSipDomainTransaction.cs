namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System;
    using BRARENEX.Workflow.Apis.Models.Skype;

    /// <summary>
    /// The Skype SIP domain transaction.
    /// </summary>
    public interface ISkypeSipDomainTransaction
    {
        /// <summary>
        /// True when a SIP domain matches.
        /// </summary>
        bool ExistsSkypeSipDomain(Func<SkypeSipDomainDto, bool> predicate);
    }
}
