namespace BRARENEX.Workflow.Apis
{
    using System.Web;
    using System.Web.Http;

    /// <summary>
    /// The web application: configures Web API when the application starts.
    /// </summary>
    public class WebApiApplication : HttpApplication
    {
        /// <summary>
        /// Registers routes, the container and the filters.
        /// </summary>
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
