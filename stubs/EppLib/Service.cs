// Stand-in for EppLib (an EPP registry client library that no registry here serves): only the
// session type that IZARegistryClient.Login hands back. Nothing calls the contract yet.
namespace EppLib
{
    /// <summary>
    /// An open EPP session.
    /// </summary>
    public class Service
    {
    }
}
