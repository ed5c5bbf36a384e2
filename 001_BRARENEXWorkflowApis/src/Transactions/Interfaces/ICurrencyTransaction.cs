namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.BillingConfig;
    /// <summary>
    /// The currency transaction.
    /// </summary>
    public interface ICurrencyTransaction
    {
    
        /// <summary>
        /// The owner's currency, or null.
        /// </summary>
        CurrencyDto GetCurrencyDetails(int ownerId, int currencyId);

        /// <summary>
        /// The owner's currencies whose code or name holds the text, one page.
        /// </summary>
        PagedListDto<CurrencyDto> GetCurrenciesList(int ownerId, CurrencySearchDto search);

        /// <summary>
        /// Changes the owner's currency; whether it was found.
        /// </summary>
        bool UpdateCurrencyDetails(int ownerId, int currencyId, CurrencyDto input);
    }
}
