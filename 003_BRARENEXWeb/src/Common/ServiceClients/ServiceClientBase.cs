namespace BRARENEX.Web.Common.ServiceClients
{
    using System;
    using System.Configuration;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Web;
    using BRARENEX.Web.Models.Users;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Calls the API (001) over HTTP at its address (ApiBaseUrl), with the token of the user in Session["UserModel"].
    /// </summary>
    public abstract class ServiceClientBase
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// The API's address: appSettings ApiBaseUrl.
        /// </summary>
        public static string ApiBaseUrl { get; set; } = ConfigurationManager.AppSettings["ApiBaseUrl"];

        /// <summary>
        /// Sends the request (the body as JSON) and returns the answer.
        /// </summary>
        protected HttpResponseMessage Send(HttpMethod method, string path, object body = null)
        {
            var request = new HttpRequestMessage(method, new Uri(new Uri(ApiBaseUrl), path));
            if (HttpContext.Current?.Session?["UserModel"] is UserModel user)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", user.Token);
            }

            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            return Http.SendAsync(request).Result;
        }

        /// <summary>
        /// The body of a successful answer, or an HttpException with the answer's status and text.
        /// </summary>
        protected static JObject Read(HttpResponseMessage response)
        {
            var text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpException((int)response.StatusCode, "The API answered " + (int)response.StatusCode + ": " + text);
            }

            return JObject.Parse(text);
        }
    }
}
