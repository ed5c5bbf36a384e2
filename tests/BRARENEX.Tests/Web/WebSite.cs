/*
 * Runs the front end's Office 365 subscription actions in-process and relays their API calls to
 * the test API. The constructor finds a free loopback port, publishes it as
 * ServiceClientBase.ApiBaseUrl and starts Forward, which copies each request to the ApiFixture's
 * client and writes its answer back. Run builds an HttpContext around a hand-made worker request,
 * attaches the one shared session and lets an MVC invoker select, bind, validate and filter the
 * action, keeping its result unexecuted. Dispose closes the listener, which ends the relay loop.
 */
namespace BRARENEX.Tests.Web
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web;
    using System.Web.Hosting;
    using System.Web.Mvc;
    using System.Web.Routing;
    using System.Web.SessionState;
    using BRARENEX.Web.Common.ServiceClients;
    using BRARENEX.Web.Controllers;

    /// <summary>
    /// The web front end's Office 365 subscription pages as MVC runs an action (selection, binding, validation, filters), over
    /// one session, with the API behind a loopback listener that hands each request to the API fixture's server.
    /// </summary>
    public sealed class WebSite : IDisposable
    {
        private readonly ApiFixture _api;
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// One session for the object's lifetime (20-minute timeout, cookie mode, in-process), so
        /// values an action stores in the session are seen by the next Run.
        /// </summary>
        private readonly HttpSessionStateContainer _session = new HttpSessionStateContainer("web", new SessionStateItemCollection(),
            new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);

        public WebSite(ApiFixture api)
        {
            _api = api;
            // Binding to port 0 lets the operating system pick a free port. The port is only read
            // and released here; the HttpListener then listens on it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            ServiceClientBase.ApiBaseUrl = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            // HttpListener prefixes must end in "/", which the base URL already does.
            _listener.Prefixes.Add(ServiceClientBase.ApiBaseUrl);
            _listener.Start();
            // The relay runs in the background for the object's whole life and is not awaited.
            Task.Run(Forward);
        }

        /// <summary>
        /// Runs the action with the query (GET) or the form (POST): the result the action returns, or null when no action takes the request.
        /// </summary>
        public ActionResult Run(string action, string query, string form = null)
        {
            // A request made outside a web server: the settings stay the test program's own (App.config), which Mono's
            // System.Web would replace by a web configuration that only a hosted application has.
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            var settings = configSystem.GetValue(null);
            var context = new HttpContext(new Request(action, query, form));
            configSystem.SetValue(null, settings);
            // Controllers read Session from the context, so the shared container is attached
            // before the action runs.
            SessionStateUtility.AddHttpSessionStateToContext(context, _session);
            // Left set after Run returns; the next Run replaces it.
            HttpContext.Current = context;
            var routeData = new RouteData();
            // The route values carry the controller and action names that MVC's descriptors,
            // filters and view lookup read, as a routed request would.
            routeData.Values["controller"] = "Office365Subscriptions";
            routeData.Values["action"] = action;
            var controller = new Office365SubscriptionsController();
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(context), routeData, controller);
            var invoker = new Invoker();
            // InvokeAction returns false when no action matches both the name and the HTTP verb,
            // for example a POST-only action called by GET.
            return invoker.InvokeAction(controller.ControllerContext, action) ? invoker.Result : null;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private async Task Forward()
        {
            while (_listener.IsListening)
            {
                var context = await _listener.GetContextAsync();
                // Only the path and query are kept; the fixture's client supplies the host the
                // request is sent to.
                var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url.PathAndQuery);
                // The front end's bearer header is passed on unchanged, so the API sees the caller
                // the front end signed in as.
                request.Headers.TryAddWithoutValidation("Authorization", context.Request.Headers["Authorization"]);
                if (context.Request.HasEntityBody)
                {
                    // The body is streamed with its content type so the API can bind JSON bodies
                    // as it would from a real client.
                    request.Content = new StreamContent(context.Request.InputStream);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", context.Request.ContentType);
                }

                var response = await _api.Client.SendAsync(request);
                var body = await response.Content.ReadAsByteArrayAsync();
                // Status, content type and body are copied from the API's answer, and Close sends
                // the response to the waiting service client.
                context.Response.StatusCode = (int)response.StatusCode;
                context.Response.ContentType = response.Content.Headers.ContentType?.ToString();
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The application path is "/", the physical root is the test's base directory, and the
        /// page is Office365Subscriptions/ plus the action. Any output is written to
        /// TextWriter.Null.
        /// </summary>
        private class Request : SimpleWorkerRequest
        {
            private readonly byte[] _form;

            public Request(string action, string query, string form)
                : base("/", AppDomain.CurrentDomain.BaseDirectory, "Office365Subscriptions/" + action, query, TextWriter.Null)
            {
                // A null form means a GET with no body. Any other string, even an empty one, makes
                // a POST.
                _form = form == null ? null : Encoding.UTF8.GetBytes(form);
            }

            public override string GetHttpVerbName() => _form == null ? "GET" : "POST";

            /// <summary>
            /// The whole form is handed over at once, so HttpRequest parses Form from these bytes
            /// without reading further.
            /// </summary>
            public override byte[] GetPreloadedEntityBody() => _form;

            public override bool IsEntireEntityBodyIsPreloaded() => true;

            /// <summary>
            /// For POSTs, the form content type and the body's byte length are reported so ASP.NET
            /// parses the body into Request.Form. Every other header, and all headers of a GET,
            /// come from the base class.
            /// </summary>
            public override string GetKnownRequestHeader(int index) => _form == null ? base.GetKnownRequestHeader(index)
                : index == HeaderContentType ? "application/x-www-form-urlencoded" : index == HeaderContentLength ? _form.Length.ToString() : base.GetKnownRequestHeader(index);
        }

        /// <summary>
        /// Overriding InvokeActionResult keeps the action's result instead of executing it, so
        /// views are never rendered but action filters and model validation still run.
        /// </summary>
        private class Invoker : ControllerActionInvoker
        {
            public ActionResult Result { get; private set; }

            protected override void InvokeActionResult(ControllerContext controllerContext, ActionResult actionResult)
            {
                Result = actionResult;
            }
        }
    }
}
