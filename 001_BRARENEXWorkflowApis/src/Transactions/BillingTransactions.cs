/*
 * Holds four small data classes for owner-level billing setup: tax rules, recurring billing
 * cycles, item prices per cycle, and invoices with their summary figures. Nearly every statement
 * filters on an owner id. A read for an id belonging to another owner therefore returns nothing,
 * and an update or delete of one changes nothing. InvoiceTransaction.Stats is a shared select
 * fragment that BillingReportTransaction also splices into its own invoice query.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Collections.Generic;
    using System.Linq;
    using BRARENEX.Workflow.Apis.Models.BillingConfig;
    using BRARENEX.Workflow.Apis.Models.Invoice;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The owners' tax rules over the tax_rules table.
    /// </summary>
    public class TaxRuleTransaction : ServicesBaseTransaction, ITaxRuleTransaction
    {
        /// <summary>
        /// Ends in a space so a where clause can follow directly.
        /// </summary>
        private const string Columns = "select tax_rule_id, tax_rule_name, rate, country from tax_rules ";

        /// <inheritdoc />
        public int AddTaxRule(TaxRuleDto input, int ownerId)
        {
            return Db.ExecuteScalar<int>("insert into tax_rules (owner_id, tax_rule_name, rate, country) values (@ownerId, @TaxRuleName, @Rate, @Country) returning tax_rule_id",
                new { ownerId, input.TaxRuleName, input.Rate, input.Country });
        }

        /// <inheritdoc />
        public void UpdateTaxRule(int taxRuleId, TaxRuleDto input, int ownerId)
        {
            // A rule belonging to another owner matches no row, and the method reports nothing
            // back.
            Db.Execute("update tax_rules set tax_rule_name = @TaxRuleName, rate = @Rate, country = @Country where tax_rule_id = @taxRuleId and owner_id = @ownerId",
                new { taxRuleId, ownerId, input.TaxRuleName, input.Rate, input.Country });
        }

        /// <inheritdoc />
        public TaxRuleDto GetTaxRuleDetails(int taxRuleId, int ownerId)
        {
            return Db.QueryFirstOrDefault<TaxRuleDto>(Columns + "where tax_rule_id = @taxRuleId and owner_id = @ownerId", new { taxRuleId, ownerId });
        }

        /// <inheritdoc />
        public List<TaxRuleDto> GetAllTaxRules(int callerId, bool ownerTaxRules, out int ownerId)
        {
            // Resolves the owner the same way GetBillingConfig does. The flag picks the caller's
            // owner_id, falling back to the caller, or else the billing_owner function. A null
            // result uses callerId, and the id is returned through the out parameter.
            ownerId = Db.ExecuteScalar<int?>(ownerTaxRules ? "select coalesce(owner_id, user_id) from users where user_id = @callerId" : "select billing_owner(@callerId)", new { callerId }) ?? callerId;
            return Db.Query<TaxRuleDto>(Columns + "where owner_id = @ownerId order by tax_rule_name", new { ownerId });
        }

        /// <inheritdoc />
        public void DeleteTaxRule(int ownerId, int taxRuleId)
        {
            Db.Execute("delete from tax_rules where tax_rule_id = @taxRuleId and owner_id = @ownerId", new { ownerId, taxRuleId });
        }
    }

    /// <summary>
    /// The owners' billing cycles over the recurring_durations table.
    /// </summary>
    public class RecurringDurationsTransaction : ServicesBaseTransaction, IRecurringDurationsTransaction
    {
        private const string Columns = "select recurring_duration_id, recurring_type, display_name, months from recurring_durations ";

        /// <inheritdoc />
        public List<RecurringDurationDto> GetRecurringDurationList(string recurringType, int ownerId)
        {
            // Cycles come back ordered by months ascending, for example 1, 3, 12.
            return Db.Query<RecurringDurationDto>(Columns + "where owner_id = @ownerId and recurring_type = @recurringType order by months", new { recurringType, ownerId });
        }

        /// <inheritdoc />
        public int AddRecurringDuration(RecurringDurationDto input, int ownerId)
        {
            // A null RecurringType is stored as an empty string, so that cycle is listed only when
            // GetRecurringDurationList is called with an empty type.
            return Db.ExecuteScalar<int>(
                "insert into recurring_durations (owner_id, recurring_type, display_name, months) values (@ownerId, @RecurringType, @DisplayName, @Months) returning recurring_duration_id",
                new { ownerId, RecurringType = input.RecurringType ?? string.Empty, input.DisplayName, input.Months });
        }

        /// <inheritdoc />
        public void UpdateRecurringDuration(int recurringDurationId, RecurringDurationDto input, int ownerId)
        {
            // Unlike the insert, a null RecurringType here keeps the stored type through coalesce.
            // A null display name or months is still written as given.
            Db.Execute(
                "update recurring_durations set recurring_type = coalesce(@RecurringType, recurring_type), display_name = @DisplayName, months = @Months " +
                "where recurring_duration_id = @recurringDurationId and owner_id = @ownerId",
                new { recurringDurationId, ownerId, input.RecurringType, input.DisplayName, input.Months });
        }

        /// <inheritdoc />
        public RecurringDurationDto GetRecurringDurationDetails(int recurringDurationId, int ownerId)
        {
            return Db.QueryFirstOrDefault<RecurringDurationDto>(Columns + "where recurring_duration_id = @recurringDurationId and owner_id = @ownerId", new { recurringDurationId, ownerId });
        }

        /// <inheritdoc />
        public void DeleteRecurringDuration(int ownerId, int recurringDurationId)
        {
            Db.Execute("delete from recurring_durations where recurring_duration_id = @recurringDurationId and owner_id = @ownerId", new { ownerId, recurringDurationId });
        }
    }

    /// <summary>
    /// The pricing periods of sold items over the item_recurring_durations table.
    /// </summary>
    public class ItemRecurringDurationsTransaction : ServicesBaseTransaction, IItemRecurringDurationsTransaction
    {
        /// <inheritdoc />
        public List<ItemRecurringDurationDto> GetItemRecurringDurations(int sourceItemId, string sourceItemType, int ownerId)
        {
            // The price comes from the item link row, while the display name and months come from
            // the cycle. The owner check applies to the cycle, so links to another owner's cycles
            // are left out.
            return Db.Query<ItemRecurringDurationDto>(
                "select d.recurring_duration_id, d.display_name, d.months, i.price from item_recurring_durations i " +
                "join recurring_durations d on d.recurring_duration_id = i.recurring_duration_id " +
                "where i.source_item_id = @sourceItemId and i.source_item_type = @sourceItemType and d.owner_id = @ownerId order by d.months",
                new { sourceItemId, sourceItemType, ownerId });
        }
    }

    /// <summary>
    /// The invoices over the invoices table.
    /// </summary>
    public class InvoiceTransaction : ReportsBaseTransaction, IInvoiceTransaction
    {
        /// <summary>
        /// The figures of the invoices of a query (alias i) that selects no other column.
        /// </summary>
        internal const string Stats = "count(i.invoice_id) as invoice_count, coalesce(sum(i.amount), 0) as total_amount, " +
            "coalesce(sum(i.amount) filter (where i.status = 'paid'), 0) as paid_amount, coalesce(sum(i.amount) filter (where i.status <> 'paid'), 0) as unpaid_amount, " +
            "coalesce(sum(i.amount) filter (where i.status <> 'paid' and i.due_date < current_date), 0) as overdue_amount, coalesce(sum(i.tax_amount), 0) as tax_amount ";

        /// <inheritdoc />
        public InvoiceDto GetInvoicesForItem(int sourceItemId, string sourceItemType, int ownerId)
        {
            // Returns the item's oldest unpaid invoice, by earliest invoice date with ties broken
            // by id. It is null when the item has no invoices or all of them are paid.
            return Db.QueryFirstOrDefault<InvoiceDto>(
                "select * from invoices where source_item_id = @sourceItemId and source_item_type = @sourceItemType and owner_id = @ownerId and status <> 'paid' " +
                "order by invoice_date, invoice_id limit 1", new { sourceItemId, sourceItemType, ownerId });
        }

        /// <inheritdoc />
        public List<InvoiceStatsDto> GetChildBillingStats(int callerId, int userId)
        {
            // The left join keeps every child user of userId, giving zero counts and amounts to
            // those with no invoices, and a userId of 0 means the caller. Stats relies on the
            // alias i and ends in a space before from.
            return Db.Query<InvoiceStatsDto>(
                "select u.user_id, u.user_name, " + Stats + "from users u left join invoices i on i.user_id = u.user_id " +
                "where u.owner_id = @userId and can_manage_user(@userId, @callerId) group by u.user_id, u.user_name order by u.user_name",
                new { callerId, userId = userId == 0 ? callerId : userId });
        }

        /// <inheritdoc />
        public InvoiceStatsDto GetUserBillingStats(int callerId, int userId)
        {
            // Matches invoices by user_id, the billed user, whereas
            // BillingReportTransaction.GetUsersBillingStats matches owner_id. As an aggregate
            // without group by, it always returns one row, holding zeros when nothing matches.
            return Db.QueryFirstOrDefault<InvoiceStatsDto>(
                "select @userId as user_id, " + Stats + "from invoices i where i.user_id = @userId and can_manage_user(@userId, @callerId)",
                new { callerId, userId = userId == 0 ? callerId : userId });
        }

        /// <inheritdoc />
        public PagedResultDto<UserTaxReportDto> GetMonthlyTaxUsersReport(GetUserTaxReportDto search)
        {
            // Groups rows per user, role and calendar month. A null UserTypes becomes an empty
            // array, so cardinality is 0 and every role passes, while a non-empty list keeps only
            // those role names. The default order is newest month first, then user name.
            return Page<UserTaxReportDto>("*",
                "from (select u.user_id, u.user_name, r.role_name, date_trunc('month', i.invoice_date) as month, sum(i.amount) as invoiced_amount, " +
                "sum(i.tax_amount) as tax_amount from invoices i join users u on u.user_id = i.user_id join roles r on r.role_id = u.role_id " +
                "where i.owner_id = billing_owner(@UserId) and (@StartDate::date is null or i.invoice_date >= @StartDate::date) and (@EndDate::date is null or i.invoice_date <= @EndDate::date) " +
                "and (cardinality(@UserTypes) = 0 or r.role_name = any(@UserTypes)) group by 1, 2, 3, 4) t",
                OrderBy(search.SortExpression, "month desc, user_name", "user_name", "role_name", "month", "invoiced_amount", "tax_amount"),
                search.PageNumber, search.PageSize, new { search.UserId, search.StartDate, search.EndDate, UserTypes = search.UserTypes ?? new string[0] });
        }
    }
}
