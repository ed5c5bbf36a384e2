namespace BRARENEX.DWAPI
{
    using BRARENEX.DAL;

    /// <summary>
    /// The web-server management API: its managers.
    /// </summary>
    public class DWManager
    {
        public WebsiteManager WebsiteManager { get; } = new WebsiteManager();
    }

    /// <summary>
    /// The websites the panel records.
    /// </summary>
    public class WebsiteManager
    {
        /// <summary>
        /// The website of that name (not deleted); an empty ID when there is none.
        /// </summary>
        public DWWebsite GetWebsiteByName(string name)
        {
            return new DWWebsite
            {
                ID = new DataContext().ExecuteScalar<int?>("select website_id from websites where lower(website_name) = lower(@name) and not is_deleted", new { name })?.ToString() ?? string.Empty
            };
        }
    }

    /// <summary>
    /// A website of the management API.
    /// </summary>
    public class DWWebsite
    {
        public string ID { get; set; }
    }
}

namespace BRARENEX.DWAPI.Models
{
    /// <summary>
    /// The websites a removal names: the owner, the parent website and the website.
    /// </summary>
    public class WebsiteRequest
    {
        public int OwnerID { get; set; }

        public int ParentID { get; set; }

        public int WebsiteID { get; set; }
    }
}
