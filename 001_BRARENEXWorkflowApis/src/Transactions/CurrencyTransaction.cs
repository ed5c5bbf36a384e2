/*
 * Reads, lists and updates currencies that belong to one owner. Every statement filters on
 * owner_id as well as on the currency, so a currency of another owner behaves as if it did not
 * exist. Listing hands a column list, a from clause with a search condition, and parameters to the
 * base class's QueryPage.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.Workflow.Apis.Models.BillingConfig;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The owners' currencies over the currencies table.
    /// </summary>
    public class CurrencyTransaction : ServicesBaseTransaction, ICurrencyTransaction
    {
        /// <summary>
        /// Shared by the detail read and the page query so that both map the same columns onto
        /// CurrencyDto.
        /// </summary>
        private const string Columns = "currency_id, code, name, symbol, exchange_rate, is_active";

        /// <inheritdoc />
        public CurrencyDto GetCurrencyDetails(int ownerId, int currencyId)
        {
            return Db.QueryFirstOrDefault<CurrencyDto>("select " + Columns + " from currencies where currency_id = @currencyId and owner_id = @ownerId", new { ownerId, currencyId });
        }

        /// <inheritdoc />
        public PagedListDto<CurrencyDto> GetCurrenciesList(int ownerId, CurrencySearchDto search)
        {
            // A null search is replaced with an empty one so that search.SearchText can be read
            // safely below.
            search = search ?? new CurrencySearchDto();
            // A null SearchText turns the filter off. Otherwise code or name must contain the text
            // case-insensitively through PostgreSQL ilike, so "eu" matches both EUR and eur.
            return QueryPage<CurrencyDto>(Columns, "from currencies where owner_id = @ownerId and (@SearchText is null or code ilike '%' || @SearchText || '%' or name ilike '%' || @SearchText || '%')",
                "code", search, new { ownerId, search.SearchText });
        }

        /// <inheritdoc />
        public bool UpdateCurrencyDetails(int ownerId, int currencyId, CurrencyDto input)
        {
            // Returns true only when a row matched both ids. A currency owned by someone else is
            // left unchanged, and the result is false.
            return Db.Execute(
                "update currencies set code = @Code, name = @Name, symbol = @Symbol, exchange_rate = @ExchangeRate, is_active = @IsActive where currency_id = @currencyId and owner_id = @ownerId",
                new { ownerId, currencyId, input.Code, input.Name, input.Symbol, input.ExchangeRate, input.IsActive }) > 0;
        }
    }
}
