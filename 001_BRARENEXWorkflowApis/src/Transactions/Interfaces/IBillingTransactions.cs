namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Collections.Generic;
    using BRARENEX.Workflow.Apis.Models.BillingConfig;
    using BRARENEX.Workflow.Apis.Models.Invoice;
    using BRARENEX.Workflow.Apis.Models.Report;

    /// <summary>
    /// The owners' tax rules.
    /// </summary>
    public interface ITaxRuleTransaction
    {
        /// <summary>
        /// Adds the rule to the owner; its id.
        /// </summary>
        int AddTaxRule(TaxRuleDto input, int ownerId);

        /// <summary>
        /// Changes the owner's rule.
        /// </summary>
        void UpdateTaxRule(int taxRuleId, TaxRuleDto input, int ownerId);

        /// <summary>
        /// The owner's rule, or null.
        /// </summary>
        TaxRuleDto GetTaxRuleDetails(int taxRuleId, int ownerId);

        /// <summary>
        /// The rules of the account the caller acts for, or of the caller's own owner when ownerTaxRules is true; ownerId tells whose.
        /// </summary>
        List<TaxRuleDto> GetAllTaxRules(int callerId, bool ownerTaxRules, out int ownerId);

        /// <summary>
        /// Deletes the owner's rule.
        /// </summary>
        void DeleteTaxRule(int ownerId, int taxRuleId);
    }

    /// <summary>
    /// The owners' billing cycles.
    /// </summary>
    public interface IRecurringDurationsTransaction
    {
        /// <summary>
        /// The owner's cycles of the kind.
        /// </summary>
        List<RecurringDurationDto> GetRecurringDurationList(string recurringType, int ownerId);

        /// <summary>
        /// Adds the cycle to the owner; its id.
        /// </summary>
        int AddRecurringDuration(RecurringDurationDto input, int ownerId);

        /// <summary>
        /// Changes the owner's cycle.
        /// </summary>
        void UpdateRecurringDuration(int recurringDurationId, RecurringDurationDto input, int ownerId);

        /// <summary>
        /// The owner's cycle, or null.
        /// </summary>
        RecurringDurationDto GetRecurringDurationDetails(int recurringDurationId, int ownerId);

        /// <summary>
        /// Deletes the owner's cycle.
        /// </summary>
        void DeleteRecurringDuration(int ownerId, int recurringDurationId);
    }

    /// <summary>
    /// The pricing periods of sold items.
    /// </summary>
    public interface IItemRecurringDurationsTransaction
    {
        /// <summary>
        /// The item's prices in the owner's billing cycles.
        /// </summary>
        List<ItemRecurringDurationDto> GetItemRecurringDurations(int sourceItemId, string sourceItemType, int ownerId);
    }

    /// <summary>
    /// The invoices the owners send.
    /// </summary>
    public interface IInvoiceTransaction
    {
        /// <summary>
        /// The item's next invoice from the owner (its earliest unpaid one), or null.
        /// </summary>
        InvoiceDto GetInvoicesForItem(int sourceItemId, string sourceItemType, int ownerId);

        /// <summary>
        /// The invoice figures of each user the user (the caller for 0) owns, when the caller may manage it.
        /// </summary>
        List<InvoiceStatsDto> GetChildBillingStats(int callerId, int userId);

        /// <summary>
        /// The figures of the invoices sent to the user (the caller for 0), when the caller may manage it.
        /// </summary>
        InvoiceStatsDto GetUserBillingStats(int callerId, int userId);

        /// <summary>
        /// The tax invoiced to each user of the caller's account per month, of the user types, in the dates, one page.
        /// </summary>
        PagedResultDto<UserTaxReportDto> GetMonthlyTaxUsersReport(GetUserTaxReportDto search);
    }
}
