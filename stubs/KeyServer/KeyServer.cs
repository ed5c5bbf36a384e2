// Stand-in for the key/licence server (KMS) that the panel asks about its licence, its features and its marketplace
// product, which is not on these machines. It records each request in memory and refuses every one: no licence, no
// feature and no marketplace product is ever granted.
namespace LicenseServer
{
    using System.Collections.Generic;

    /// <summary>
    /// A request the server received.
    /// </summary>
    public class KeyServerRequest
    {
        public string Method { get; set; }

        public string Url { get; set; }

        public string Body { get; set; }
    }

    /// <summary>
    /// The server's answer: whether it accepted the request, what it answered, or why it refused.
    /// </summary>
    public class KeyServerAnswer
    {
        public bool Accepted { get; set; }

        public string Body { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// The key/licence server.
    /// </summary>
    public static class KeyServer
    {
        /// <summary>
        /// The answer of every request.
        /// </summary>
        public const string Refusal = "The key server refused the request: this installation holds no licence for it.";

        private static readonly List<KeyServerRequest> Received = new List<KeyServerRequest>();

        /// <summary>
        /// The requests received so far.
        /// </summary>
        public static IList<KeyServerRequest> Requests
        {
            get
            {
                lock (Received)
                {
                    return Received.ToArray();
                }
            }
        }

        /// <summary>
        /// Receives the request and refuses it.
        /// </summary>
        public static KeyServerAnswer Send(string method, string url, string body)
        {
            lock (Received)
            {
                Received.Add(new KeyServerRequest { Method = method, Url = url, Body = body });
            }

            return new KeyServerAnswer { Accepted = false, Message = Refusal };
        }
    }
}
