using Autofac;
using BRARENEX.DAL;
using BRARENEX.Common.Constants;
using BRARENEX.Common.Helpers;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;

namespace BRARENEX.Workflow.Apis.Transactions
{
    public partial class WebsitesTransaction : ServicesBaseTransaction, IWebsitesTransaction
    {
    }
}
