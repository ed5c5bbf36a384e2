using BRARENEX.Workflow.Apis.Models.ActiveDirectory;
using BRARENEX.Workflow.Apis.Models.ExchangeServer;
using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Directory-level operations. Connectivity, domain DN and OU lookups go through the Exchange
    /// settings, and the trust records are kept in the PA database.
    /// </summary>
    public interface IActiveDirectoryTransaction
    {
        /// <summary>
        /// Get Child OUs
        /// </summary>
        /// <remarks>Get list of Oraganizational Units of Active Directory</remarks>
        /// <param name="exchangeSettingsDto"></param>
        /// <param name="parentOu"></param>
        /// <returns></returns>
        OrganizationalUnitListDto GetChildOUs(ExchangeSettingsDto exchangeSettingsDto, string parentOu);

        /// <summary>
        /// Check Active Directory Connectivity
        /// </summary>
        /// <remarks>Checks the connectivity to Active Directory Server</remarks>
        /// <param name="exchangeSettingsDto"></param>
        /// <returns></returns>
        StatusDto CheckADConnectivity(ExchangeSettingsDto exchangeSettingsDto);

        /// <summary>
        /// Get AD domain Distinguished Name
        /// </summary>
        /// <remarks>Get Distinguished Name of AD domain.</remarks>
        /// <param name="exchangeSettingsDto"></param>
        /// <returns></returns>
        StatusDto GetADDomainDN(ExchangeSettingsDto exchangeSettingsDto);

        /// <summary>
        /// Get Sub OUs from Database
        /// </summary>
        /// <remarks>Get sub Organizational Units from Database for selected organization</remarks>
        /// <param name="organizationId"></param>
        /// <param name="ownerId"></param>
        /// <returns></returns>
        OrganizationalUnitListDto GetSubOUs(int organizationId, int ownerId); 
        /// <summary>
        /// Get Domain Controllers
        /// </summary>
        /// <remarks>Gets domain controllers for the Active Directory domain set in the Active Directory Settings</remarks>
        /// <returns></returns>
        /// <param name="adSettingsDto"></param>
        DomainControllerListDto GetDomainControllers(ActiveDirectorySettingsDto adSettingsDto);

        /// <summary>
        /// Add Trusted Active Directory details
        /// </summary>
        /// <remarks>Add a new Trusted Active Directory Server details in Database</remarks>
        /// <param name="activeDirectoryDto"></param>
        /// <returns></returns>
        ActiveDirectoryDto AddTrustedActiveDirectory(ActiveDirectoryDto activeDirectoryDto);

        /// <summary>
        /// Get All Trusted Active Directories
        /// <remarks>Get list of Trusted Active Directory Servers</remarks>
        /// </summary>
        /// <returns></returns>
        /// <param name="searchDetails"></param>
        ActiveDirectoryListDto GetAllTrustedActiveDirectories(ActiveDirectorySearchDto searchDetails);

        /// <summary>
        /// Get Trusted Active Directory Details
        /// <remarks>Get details of existing Trusted Active Directory Server</remarks>
        /// </summary>
        /// <param name="adTrustId"></param>
        /// <returns></returns>
        ActiveDirectoryDto GetTrustedActiveDirectoryDetails(int adTrustId);

        /// <summary>
        /// Delete Trusted Active Directory
        /// <remarks>Delete Trusted Active Directory from PA Database</remarks>
        /// </summary>
        /// <param name="adTrustId"></param>
        /// <returns></returns>
        StatusDto DeleteTrustedActiveDirectory(int adTrustId);

        /// <summary>
        /// Get Active Directory Trust Organizations
        /// <remarks>Get list of organizations trusted in trusted organizations list</remarks>
        /// </summary>
        /// <returns></returns>
        /// <param name="adTrustId"></param>
        ActiveDirectoryTrustOrganizationListDto GetActiveDirectoryTrustOrganizations(int adTrustId);

        /// <summary>
        /// Add/Remove Trust Organizations
        /// <remarks>Add/Remove Organizations in trusted organizations list in PA Database.</remarks>
        /// </summary>
        /// <returns></returns>
        /// <param name="trustOrganizationList"></param>
        StatusDto AddRemoveTrustOrganizations(ActiveDirectoryTrustOrganizationListDto trustOrganizationList);

        /// <summary>
        /// Update Trusted Active Directories
        /// <remarks>Update existing trusted Active Directory details in PA Database</remarks>
        /// </summary>
        /// <returns></returns>
        /// <param name="activeDirectoryDto"></param>
        ActiveDirectoryDto EditTrustedActiveDirectory(ActiveDirectoryDto activeDirectoryDto);

        /// <summary>
        /// Get Organizational Units of Exchange
        /// <remarks>Get Organizational Units of Exchange Server</remarks>
        /// </summary>
        /// <param name="organizationalUnitDto"></param>
        /// <param name="rootOu"></param>
        /// <returns></returns>
        OrganizationalUnitListDto GetChildOUs(OrganizationalUnitDto organizationalUnitDto, string rootOu);

        /// <summary>
        /// Get Active Directory child Organizational Units
        /// <remarks>Get Organizational Units of Exchange Server</remarks>
        /// </summary>
        /// <param name="organizationalUnitDto"></param>
        /// <returns></returns>
        OrganizationalUnitListDto GetActiveDirectoryChildOUs(OrganizationalUnitDto organizationalUnitDto);

    }
}
