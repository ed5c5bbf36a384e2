namespace BRARENEX.Web.Models.Common
{
    using BRARENEX.Web.Common.Enums;

    /// <summary>
    /// The answer to a form posted from a page.
    /// </summary>
    public class JsonResultModel
    {
        public SubmitStatues Status { get; set; }
    }
}
