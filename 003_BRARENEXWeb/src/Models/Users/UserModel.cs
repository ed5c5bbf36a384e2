namespace BRARENEX.Web.Models.Users
{
    /// <summary>
    /// The user the front end is signed in to the API as, with its token (kept in Session["UserModel"]).
    /// </summary>
    public class UserModel
    {
        public int Id { get; set; }

        public string UserName { get; set; }

        public string Token { get; set; }
    }
}
