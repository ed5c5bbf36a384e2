namespace BRARENEX.Web.Attributes.ActionFilter
{
    using System.Web.Mvc;
    using BRARENEX.Web.Common.Enums;

    /// <summary>
    /// Shows the action's view in the layout given (Views/Shared/_ListLayout or _DetailLayout).
    /// </summary>
    public class LayoutInjecterAttribute : ActionFilterAttribute
    {
        private readonly Layouts _layout;

        public LayoutInjecterAttribute(Layouts layout)
        {
            _layout = layout;
        }

        /// <inheritdoc />
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            if (filterContext.Result is ViewResult view)
            {
                view.MasterName = "_" + _layout + "Layout";
            }
        }
    }
}
