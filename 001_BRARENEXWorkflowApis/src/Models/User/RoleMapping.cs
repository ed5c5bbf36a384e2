namespace BRARENEX.Workflow.Apis.Models.User
{
    /// <summary>
    /// A permission a role has: a module's feature and what may be done with it (View, Add, Edit, ...).
    /// </summary>
    public class RoleMapping
    {
        public string ModuleName { get; set; }

        public string FeatureName { get; set; }

        public string PermissionName { get; set; }
    }
}
