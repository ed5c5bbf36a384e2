namespace BRARENEX.Web.Controllers
{
    using System.Configuration;
    using System.Web.Mvc;
    using BRARENEX.Web.Common.ServiceClients;
    using BRARENEX.Web.Models.Users;

    /// <summary>
    /// Base of the pages: before an action, the front end signs in to the API with the account of appSettings ApiUserName and
    /// ApiPassword, unless the session holds that user (Session["UserModel"]) already.
    /// </summary>
    public abstract class BaseController : Controller
    {
        /// <inheritdoc />
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (!(Session["UserModel"] is UserModel))
            {
                Session["UserModel"] = new UsersServiceClient().SignIn(ConfigurationManager.AppSettings["ApiUserName"], ConfigurationManager.AppSettings["ApiPassword"]);
            }

            base.OnActionExecuting(filterContext);
        }
    }
}
