namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Exchange;

    /// <summary>
    /// The Exchange mail domain transaction.
    /// </summary>
    public interface IExchangeMailDomainTransaction
    {
        /// <summary>
        /// One page of the mail domains of the organisations the user may see (of one, when the search names it).
        /// </summary>
        ExchangeMailDomainListDto GetExchangeMailDomainsForUser(int userId, ExchangeMailDomainSearchDto search);

        /// <summary>
        /// Whether a mail domain has the name (case ignored).
        /// </summary>
        bool CheckIfMailDomainExists(string mailDomain);

        /// <summary>
        /// Makes the domain an accepted domain of the organisation's Exchange and records it with its administrator's
        /// credentials; false when Exchange refuses it.
        /// </summary>
        bool AddExchangeMailDomain(ExchangeMailDomainDto input, int originalUserId, int conditionalUserId);

        /// <summary>
        /// The mail domain, or null.
        /// </summary>
        ExchangeMailDomainEntityDto GetExchangeMailDomainById(int exgMaildomainId);

        /// <summary>
        /// Writes the changes when either user may act on the domain's organisation; false otherwise or when it is unknown.
        /// </summary>
        bool UpdateExchangeMailDomain(int exgMaildomainId, UpdateMailDomainDto input, int conditionalUserId, int originalUserId);

        /// <summary>
        /// Removes the domain from Exchange and the panel when the user may act on its organisation.
        /// </summary>
        bool DeleteExchangeMailDomain(int exgMaildomainId, int originalUserId);

        /// <summary>
        /// Enables or disables the domain when the user may act on its organisation.
        /// </summary>
        bool EnableDisableExchangeMailDomain(int exgMaildomainId, bool isActive, int originalUserId);
    }
}
