namespace BRARENEX.Workflow.Apis.Models.Permission
{
    using BRARENEX.Workflow.Apis.Constants;

    /// <summary>
    /// The permissions, under the name the website actions give them.
    /// </summary>
    public static class PermissionSettingId
    {
        public const DalConstants.PermissionSettingId View = DalConstants.PermissionSettingId.View;
    }

    /// <summary>
    /// The resources, under the name the website actions give them.
    /// </summary>
    public static class PermissionResourceId
    {
        public const DalConstants.Resources Website = DalConstants.Resources.Website;
    }
}
