// Stand-in for XML-RPC.NET (CookComputing.XmlRpc, not served by any registry here): only the type
// names that the registrar contract IGandi declares itself with. Nothing calls the contract yet.
namespace CookComputing.XmlRpc
{
    using System;

    /// <summary>
    /// Marks an interface as an XML-RPC proxy.
    /// </summary>
    public interface IXmlRpcProxy
    {
    }

    /// <summary>
    /// Names the remote method that an interface method calls.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        /// <summary>
        /// Names the remote method.
        /// </summary>
        public XmlRpcMethodAttribute(string method)
        {
        }
    }

    /// <summary>
    /// An XML-RPC struct.
    /// </summary>
    public class XmlRpcStruct
    {
    }
}
