namespace BRARENEX.Workflow.Apis.Models.Invoice
{
    using System;

    /// <summary>
    /// An invoice an owner sent a user for a sold item.
    /// </summary>
    public class InvoiceDto
    {
        public int InvoiceId { get; set; }

        public int OwnerId { get; set; }

        public int UserId { get; set; }

        public int SourceItemId { get; set; }

        public string SourceItemType { get; set; }

        public DateTime InvoiceDate { get; set; }

        public DateTime DueDate { get; set; }

        public decimal Amount { get; set; }

        public decimal TaxAmount { get; set; }

        public string Status { get; set; }

        public DateTime? PaidDate { get; set; }
    }

    /// <summary>
    /// The counts and sums of invoices: all, paid, unpaid and overdue (unpaid past their due date); of one user when UserId is set.
    /// </summary>
    public class InvoiceStatsDto
    {
        public int? UserId { get; set; }

        public string UserName { get; set; }

        public int InvoiceCount { get; set; }

        public decimal TotalAmount { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal UnpaidAmount { get; set; }

        public decimal OverdueAmount { get; set; }

        public decimal TaxAmount { get; set; }
    }
}
