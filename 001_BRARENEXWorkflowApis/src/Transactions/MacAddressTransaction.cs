/*
 * Keeps a pool of MAC addresses in mac_addresses, stored in one upper-case, dash-separated form,
 * and answers each call with a ready HttpResponseMessage. AddMacAddress normalises its input
 * before inserting. GetAllMacAddresses normalises its filter the same way so partial searches
 * match the stored form. Respond and NotFound build the JSON responses the methods share.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using BRARENEX.Common.Constants;
    using BRARENEX.Workflow.Apis.Models.Virtualization;
    using BRARENEX.Workflow.Apis.Transactions.Interfaces;

    /// <summary>
    /// The mac address transaction over the panel database.
    /// </summary>
    public class MacAddressTransaction : ServicesBaseTransaction, IMacAddressTransaction
    {
        /// <summary>
        /// The select list shared by the detail and list queries.
        /// </summary>
        private const string Columns = "mac_address_id, mac_address";

        /// <inheritdoc />
        public HttpResponseMessage AddMacAddress(MacAddressDto input)
        {
            // Dashes and colons are dropped, so aa:bb:cc:dd:ee:ff and AA-BB-CC-DD-EE-FF both
            // become AABBCCDDEEFF.
            var hex = input.MacAddress.Replace("-", "").Replace(":", "").ToUpperInvariant();
            // Six two-character pairs are joined with dashes, so AABBCCDDEEFF becomes
            // AA-BB-CC-DD-EE-FF. Fewer than twelve characters make Substring throw, and characters
            // past the twelfth are dropped.
            var address = string.Join("-", Enumerable.Range(0, 6).Select(i => hex.Substring(i * 2, 2)));
            // on conflict do nothing returns no row for an address already in the pool, so the
            // scalar is null.
            var macAddressId = Db.ExecuteScalar<int?>(
                "insert into mac_addresses (mac_address) values (@address) on conflict (mac_address) do nothing returning mac_address_id",
                new { address });
            // Null means a duplicate and is answered with 409; otherwise the answer is 201 with
            // the new id and the normalised address.
            return macAddressId == null
                ? Respond(HttpStatusCode.Conflict, "The MAC address " + address + " is already in the pool.")
                : Respond(HttpStatusCode.Created, new MacAddressDto { MacAddressId = macAddressId.Value, MacAddress = address });
        }

        /// <inheritdoc />
        public HttpResponseMessage DeleteMacAddress(int macAddressId, string userName)
        {
            // Zero deleted rows means the id was not in the pool and is answered with 404;
            // otherwise the answer is 204 with no body.
            return Db.Execute("delete from mac_addresses where mac_address_id = @macAddressId", new { macAddressId }) == 0
                ? NotFound(macAddressId)
                : new HttpResponseMessage(HttpStatusCode.NoContent);
        }

        /// <inheritdoc />
        public HttpResponseMessage GetMacAddressDetail(int macAddressId, string userName)
        {
            var macAddress = Db.QueryFirstOrDefault<MacAddressDto>("select " + Columns + " from mac_addresses where mac_address_id = @macAddressId", new { macAddressId });
            return macAddress == null ? NotFound(macAddressId) : Respond(HttpStatusCode.OK, macAddress);
        }

        /// <inheritdoc />
        public HttpResponseMessage GetAllMacAddresses(MacAddressSearchDto search, string userName)
        {
            // Colons become dashes and letters become upper case, so a search for aa:bb matches
            // the stored AA-BB. A null filter becomes empty, and the like pattern then matches
            // every address.
            var filter = (search.MacAddress ?? "").Replace(":", "-").ToUpperInvariant();
            // QueryPage, from the base class, pages the result ordered by mac_address_id.
            return Respond(HttpStatusCode.OK, QueryPage<MacAddressDto>(Columns, "from mac_addresses where mac_address like '%' || @filter || '%'", "mac_address_id", search, new { filter }));
        }

        private static HttpResponseMessage NotFound(int macAddressId)
        {
            return Respond(HttpStatusCode.NotFound, "No MAC address with the id " + macAddressId + " is in the pool.");
        }

        private static HttpResponseMessage Respond<T>(HttpStatusCode statusCode, T value)
        {
            // The value is serialised with the shared JSON formatter from WorkFlowConstants.
            return new HttpResponseMessage(statusCode) { Content = new ObjectContent<T>(value, WorkFlowConstants.DefaultJsonMediaTypeFormatter) };
        }
    }
}
