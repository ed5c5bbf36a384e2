namespace BRARENEX.Workflow.Apis.Attributes.Filters
{
    using System;

    /// <summary>
    /// Marks an action that a caller with unpaid dues may still use; read by ValidateRights.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class AllowDefaulterAttribute : Attribute
    {
    }
}
