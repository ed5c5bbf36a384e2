namespace BRARENEX.Web
{
    using System.Web;
    using System.Web.Routing;

    /// <summary>
    /// The web application: maps the routes when the application starts.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        /// <summary>
        /// Maps the route table.
        /// </summary>
        protected void Application_Start()
        {
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
