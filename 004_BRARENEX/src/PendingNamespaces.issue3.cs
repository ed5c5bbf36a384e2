// Placeholder until the users area fills these namespaces; removed at merge.
// Each namespace below is named by a using of a first-commit file that takes no type from it yet.
namespace BRARENEX.Common.Constants { internal static class PendingNamespaceConstants { } }
namespace BRARENEX.Common.Helpers { internal static class PendingNamespaceHelpers { } }
namespace BRARENEX.Common.Logging { internal static class PendingNamespaceLogging { } }
namespace BRARENEX.Common.FileTransfer { internal static class PendingNamespaceFileTransfer { } }
