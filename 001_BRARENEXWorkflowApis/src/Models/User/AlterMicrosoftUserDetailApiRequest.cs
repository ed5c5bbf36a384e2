namespace BRARENEX.Workflow.Apis.Models.User
{
    using System.Collections.Generic;

    /// <summary>
    /// The mail that tells of a changed Microsoft user: its details and the addresses to send to.
    /// </summary>
    public class AlterMicrosoftUserDetailApiRequest
    {
        public int ApiUserId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public decimal? PlanPrice { get; set; }

        public decimal? AddUpdatePlanPrice { get; set; }

        public int? NoOfCustomer { get; set; }

        public int? AddUpdateNoOfCustomer { get; set; }

        public List<string> Emails { get; set; }

        public string MicrosoftTenentId { get; set; }
    }
}
