namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    using System.Net.Http;
    using BRARENEX.Workflow.Apis.Models.Virtualization;

    /// <summary>
    /// The mac address transaction: the MAC-address pool of the virtual machines. Each call answers the HTTP response
    /// itself. The userName the calls take is the caller's login name; the pool is shared, so it does not narrow them.
    /// </summary>
    public interface IMacAddressTransaction
    {
        /// <summary>
        /// Adds the address (kept in upper case with '-' between the octets): 201 with the new entry, or 409 when it is
        /// already in the pool.
        /// </summary>
        HttpResponseMessage AddMacAddress(MacAddressDto input);

        /// <summary>
        /// Removes the address from the pool: 204, or 404 when the id is unknown.
        /// </summary>
        HttpResponseMessage DeleteMacAddress(int macAddressId, string userName);

        /// <summary>
        /// The entry: 200, or 404 when the id is unknown.
        /// </summary>
        HttpResponseMessage GetMacAddressDetail(int macAddressId, string userName);

        /// <summary>
        /// 200 with the page of the entries whose address holds the filter.
        /// </summary>
        HttpResponseMessage GetAllMacAddresses(MacAddressSearchDto search, string userName);
    }
}
