namespace BRARENEX.Web.Models.Triggers
{
    /// <summary>
    /// A trigger action of a page of trigger actions.
    /// </summary>
    public class TriggerActionModel
    {
    }
}
