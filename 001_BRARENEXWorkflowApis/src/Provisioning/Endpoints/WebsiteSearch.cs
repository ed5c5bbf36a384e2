namespace BRARENEX.Provisioning.Endpoints
{
    /// <summary>
    /// The websites to list: of the owner, under the parent website, with the domain.
    /// </summary>
    public class WebsiteSearch
    {
        public int OwnerId { get; set; }

        public int ParentId { get; set; }

        public string DomainName { get; set; }
    }
}
