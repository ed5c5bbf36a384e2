/*
 * Tells whether any stored SIP domain meets a caller's condition: every skype_sip_domains row is
 * loaded and the predicate runs in memory, stopping at the first match.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Linq;
    using System;
    using BRARENEX.Workflow.Apis.Models.Skype;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The Skype SIP domain transaction over the panel database.
    /// </summary>
    public class SkypeSipDomainTransaction : ServicesBaseTransaction, ISkypeSipDomainTransaction
    {
        /// <inheritdoc />
        public bool ExistsSkypeSipDomain(Func<SkypeSipDomainDto, bool> predicate)
        {
            return Db.Query<SkypeSipDomainDto>("select sip_domain_id as id, organization_id, sip_domain_name from skype_sip_domains").Any(predicate);
        }
    }
}
