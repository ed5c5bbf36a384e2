// placeholder until the users area fills these namespaces; removed at merge
namespace BRARENEX.Common.Constants
{
    internal static class PendingNamespaceConstants
    {
    }
}
