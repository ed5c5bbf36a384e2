namespace BRARENEX.Web.Common.ServiceClients
{
    using System.Net.Http;
    using BRARENEX.Web.Models.Users;

    /// <summary>
    /// The API's users: signing in.
    /// </summary>
    public class UsersServiceClient : ServiceClientBase
    {
        /// <summary>
        /// Signs in through POST auth-tokens: the user's id and token.
        /// </summary>
        public UserModel SignIn(string userName, string password)
        {
            var token = Read(Send(HttpMethod.Post, "auth-tokens", new { UserName = userName, Password = password }));
            return new UserModel { Id = (int)token["UserId"], UserName = userName, Token = (string)token["Token"] };
        }
    }
}
