namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using BRARENEX.Workflow.Apis.Models.ExchangeServer;

    /// <summary>
    /// The Exchange configuration transaction.
    /// </summary>
    public interface IExgConfTransaction
    {
        /// <summary>
        /// The organisation's default Exchange server role, or null when it has none.
        /// </summary>
        int? GetCustomerDefaultExchangeServer(GetExchangeServerInputDto input);

        /// <summary>
        /// Whether the Exchange server role exists; an unknown one is refused with a 400.
        /// </summary>
        bool ValidateExchangeServer(int exgServerId);
    }
}
