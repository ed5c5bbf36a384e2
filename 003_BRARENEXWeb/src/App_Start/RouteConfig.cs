namespace BRARENEX.Web
{
    using System.Web.Mvc;
    using System.Web.Routing;

    /// <summary>
    /// The route table of the pages: {controller}/{action}, the action Index by default.
    /// </summary>
    public static class RouteConfig
    {
        /// <summary>
        /// Maps the routes.
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.MapRoute("Default", "{controller}/{action}", new { controller = "Office365Subscriptions", action = "Index" });
        }
    }
}
