namespace BRARENEX.Workflow.Apis.Models.Virtualization
{
    using BRARENEX.Workflow.Apis.Models.Shared;

    /// <summary>
    /// A MAC address of the virtual machines' pool.
    /// </summary>
    public class MacAddressDto
    {
        public int MacAddressId { get; set; }

        public string MacAddress { get; set; }
    }

    /// <summary>
    /// A search of the MAC-address pool: a part of the address, and the page.
    /// </summary>
    public class MacAddressSearchDto : PaginationDto
    {
        public string MacAddress { get; set; }
    }
}
