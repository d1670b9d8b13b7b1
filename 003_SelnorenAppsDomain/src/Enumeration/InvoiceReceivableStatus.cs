/*
 * Invoice receivable states, with upper-case and Pascal-case names mixed.
 */
namespace Selnoren.Apps.Domain.Enumeration
{
  public enum InvoiceReceivableStatus
  {
    /// <summary>
    /// No values are given, so numbers follow declaration order: MATCHED is 0 and Scheduled is 19.
    /// </summary>
    MATCHED,
    PROCESSED,
    SELECTED,
    DIRECTDEBIT,
    DIRECTDEBIT_FAILED,
    OPEN,
    PAID,
    UNKNOWN,
    Approved,
    Cancelled,
    Completed,
    ExpectedLate,
    Expired,
    OutstandingBeforeDate,
    Overdue,
    PartiallyPaid,
    Payment,
    PaymentPending,
    PaymentSucceeded,
    Scheduled
  }
}
