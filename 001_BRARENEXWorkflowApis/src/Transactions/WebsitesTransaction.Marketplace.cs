/*
 * Answers the marketplace calls for websites: it looks a website up by name, lists an owner's
 * non-deleted websites whose primary URL matches a domain, deletes a website from its server, and
 * uninstalls a marketplace install. Uninstalling first deletes the website and then soft-deletes
 * the auto signups of the parent.
 */
namespace BRARENEX.Workflow.Apis.Transactions
{
    using BRARENEX.DWAPI.Models;
    using BRARENEX.Provisioning.ActionsCommon;
    using BRARENEX.Provisioning.Endpoints;
    using BRARENEX.Workflow.Apis.Models.Report;
    using BRARENEX.Workflow.Apis.Models.Shared;
    using BRARENEX.Workflow.Apis.Models.Website;

    /// <summary>
    /// The websites of marketplace applications.
    /// </summary>
    public partial class WebsitesTransaction
    {
        /// <inheritdoc />
        public TransactionResult<WebsiteInfo> GetWebsiteByName(string name, string customerDomain)
        {
            // A null from GetWebsiteDetails is the only not-found case, and the failure message
            // names the requested website.
            var website = GetWebsiteDetails(name);
            return website != null ? TransactionResult<WebsiteInfo>.Ok(website) : TransactionResult<WebsiteInfo>.Fail("The website " + name + " was not found.");
        }

        /// <inheritdoc />
        public TransactionResult<PagedResultDto<WebsiteInfo>> ListWebsites(WebsiteSearch search, string customerDomain)
        {
            // The search object supplies the OwnerId and DomainName parameters, and the domain is
            // compared after lowering both sides.
            var websites = Db.Query<WebsiteInfo>(WebsiteColumns + "where not w.is_deleted and w.owner_id = @OwnerId and lower(w.primary_url) = lower(@DomainName)", search);
            // No paging is applied: every match comes back as page 1 with a page size equal to the
            // count.
            return TransactionResult<PagedResultDto<WebsiteInfo>>.Ok(new PagedResultDto<WebsiteInfo> { Items = websites, TotalRecords = websites.Count, CurrentPage = 1, PageSize = websites.Count });
        }

        /// <inheritdoc />
        public TransactionResult<bool> DeleteWebsite(WebsiteRequest request)
        {
            var website = GetWebsiteDetails(request.WebsiteID, null);
            if (website == null)
            {
                return TransactionResult<bool>.Fail("The website was not found.");
            }

            // A null ProviderId is passed as 0.
            var result = DeleteWebsite(website.ProvisioningPlatformTypeId, website.OwnerId, website.ServerID, website.WebsiteID, website.WebsiteName, website.ProviderId ?? 0, null);
            // Only ServerCRUDResult.Ok counts as a deletion, and every other result becomes a
            // failure.
            return result.CRUDResult == ServerCRUDResult.Ok ? TransactionResult<bool>.Ok(true) : TransactionResult<bool>.Fail("The website " + website.WebsiteName + " was not deleted from its server.");
        }

        /// <inheritdoc />
        public TransactionResult<bool> UnInstallMarketplace(WebsiteRequest request)
        {
            // A WebsiteID of 0 skips the website deletion and goes straight to the signups.
            if (request.WebsiteID != 0)
            {
                var deleted = DeleteWebsite(request);
                if (!deleted.IsSuccess)
                {
                    // A failed deletion returns before the signups are touched, so they stay as
                    // they were.
                    return deleted;
                }
            }

            // The "@ParentID <> 0" guard makes a ParentID of 0 match no row, so no signup is
            // marked deleted.
            Db.Execute("update auto_signups set is_deleted = true where website_id = @ParentID and @ParentID <> 0", new { request.ParentID });
            return TransactionResult<bool>.Ok(true);
        }
    }
}
