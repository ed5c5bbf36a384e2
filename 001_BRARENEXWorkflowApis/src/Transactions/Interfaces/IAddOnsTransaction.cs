using BRARENEX.Workflow.Apis.Models.AddOns;
using BRARENEX.Workflow.Apis.Models.Shared;

namespace BRARENEX.Workflow.Apis.Transactions.Interfaces
{
    /// <summary>
    /// Sale and removal of add-ons. Deletion records the acting API user.
    /// </summary>
    public interface IAddOnsTransaction
    {
        /// <summary>
        /// SellAddon
        /// <remarks>Sell a new add-on </remarks>
        /// </summary>
        /// <param name="addOn"></param>
        /// <returns></returns>
        SellAddonDto SellAddon(SellAddonDto addOn);

        /// <summary>
        /// GetAllAddons
        /// <remarks>Get list of AddOns</remarks>
        /// </summary>
        /// <param name="addOns"></param>
        /// <returns></returns>
        SellAddonsDto GetAllAddons(SellAddonSearchDto addOns);

        /// <summary>
        /// DeleteAddon
        /// <remarks>Delete an existing Add-On</remarks>
        /// </summary>
        /// <param name="addonId"></param>
        /// <param name="apiUserId"></param>
        /// <returns></returns>
        SoldAddonStatusDto DeleteAddon(int addonId,int apiUserId);

        /// <summary>
        /// GetAddonDetails
        /// <remarks>Get Add-On details </remarks>
        /// </summary>
        /// <param name="soldAddOnId"></param>
        /// <returns></returns>
        SellAddonDto GetAddonDetails(int soldAddOnId);

        /// <summary>
        /// GetSoldAddonDetails
        /// <remarks>Get sold Add-On details </remarks>
        /// </summary>
        /// <param name="soldAddOnId"></param>
        /// <returns></returns>
        SoldAddOnDto GetSoldAddonDetails(int soldAddOnId);

        /// <summary>
        /// Updates an add-on that has already been sold.
        /// </summary>
        StatusDto UpdateSoldAddOn(AddUpdateSoldAddOnDto soldplanaddon);
    }
}
