/*
 * Three colour-named transaction states with explicit values zero through two.
 */
namespace Selnoren.Apps.Domain.Enumeration
{
  public enum InternalTransactionStatus
  {
    Green = 0,
    Red = 1,
    Gray = 2
  }
}
