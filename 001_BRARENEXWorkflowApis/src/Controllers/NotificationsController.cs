using BRARENEX.Common.Constants;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models;
using BRARENEX.Workflow.Apis.Models.Notification;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using System.Net.Http;
using System.Web.Http;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// This Class is used to hold the methods which manage user notifications.
    /// </summary>
    [RoutePrefix("notifications")]
    [ValidateRights]
    public class NotificationsController : BaseController
    {
        #region Private Variables
        private readonly INotificationTransaction _notificationTransaction;
        #endregion

        #region Constructor
        /// <summary>
        /// The notification transaction arrives through the constructor, so the controller relies
        /// on whatever resolver builds it to supply an instance.
        /// </summary>
        public NotificationsController(INotificationTransaction notificationTransaction)
        {
            _notificationTransaction = notificationTransaction;
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// This method is used to get list of all the notifications.
        /// </summary>
        /// <returns>All notifications.</returns>
        [Route("")]
        [HttpGet]
        public HttpResponseMessage ListAllNotifications([FromUri] NotificationSearchDto searchDto)
        {
            return null;
        }

        /// <summary>
        /// This method is used to get the notification details.
        /// </summary>
        /// <returns>Notification details.</returns>
        [Route("{notificationId:int:min(1)}")]
        [HttpGet]
        public HttpResponseMessage GetNotificationDetail(int notificationId)
        {
            return null;
        }

        /// <summary>
        /// Method to Mark As Read Notification
        /// </summary>
        /// <returns>MarkAsReadNotification Response</returns>
        [ValidateModel]
        [Audit("Notification", "MarkAsReadNotification", "", "")]
        [HttpPut]
        [Route("")]
        public HttpResponseMessage MarkAsReadNotification()
        {
            return null;
        }

        /// <summary>
        /// This method is used to delete the notification.
        /// </summary>
        /// <returns>Delete status.</returns>
        [Audit("Notification", "DeleteNotification", "notificationId", "")]
        [Route("")]
        [Route("{notificationId:int:min(1)}")]
        [HttpDelete]
        public HttpResponseMessage DeleteNotification(int notificationId = 0)
        {
            return null;
        }
        #endregion Public Methods

        #endregion Methods
    }
}
