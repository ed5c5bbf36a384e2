namespace BRARENEX.Web.Common.Enums
{
    /// <summary>
    /// The layouts a page is shown in (Views/Shared/_ListLayout and _DetailLayout).
    /// </summary>
    public enum Layouts
    {
        List,
        Detail
    }

    /// <summary>
    /// The outcome of a submitted form.
    /// </summary>
    public enum SubmitStatues
    {
        Failed,
        Ok
    }
}
