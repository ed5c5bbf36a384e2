using System.Collections.Generic;

namespace BRARENEX.Web.Models.Triggers
{
    /// <summary>
    /// Page model for one page of trigger actions; paging state comes from PaginationModel.
    /// </summary>
    public class TriggerActionsModel : BRARENEX.Web.Models.Shared.PaginationModel
    {
        #region Properties
        public IList<TriggerActionModel> TriggerActions
        {
            get { return triggerActions; }
            set { triggerActions = value; }
        }

        /// <summary>
        /// Total count across all pages, so it may exceed TriggerActions.Count.
        /// </summary>
        public int TotalRecords
        {
            get { return totalRecords; }
            set { totalRecords = value; }
        }
        #endregion
        #region Declarations
        private IList<TriggerActionModel> triggerActions;
        private int totalRecords;
        #endregion
    }
}
