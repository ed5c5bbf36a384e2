namespace BRARENEX.Workflow.Apis.Models.AddOns
{
    /// <summary>
    /// An add-on for sale.
    /// </summary>
    public class SellAddonDto
    {
    }

    /// <summary>
    /// A page of add-ons for sale.
    /// </summary>
    public class SellAddonsDto
    {
    }

    /// <summary>
    /// The filter and page of an add-on list.
    /// </summary>
    public class SellAddonSearchDto
    {
    }

    /// <summary>
    /// A sold add-on.
    /// </summary>
    public class SoldAddOnDto
    {
    }

    /// <summary>
    /// A sold add-on to add or change.
    /// </summary>
    public class AddUpdateSoldAddOnDto
    {
    }

    /// <summary>
    /// The status of a sold add-on.
    /// </summary>
    public class SoldAddonStatusDto
    {
    }
}
