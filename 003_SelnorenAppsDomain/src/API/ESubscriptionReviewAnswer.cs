/*
 * Enumerates answers to a subscription review, with POSITIVE as the zero default.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum ESubscriptionReviewAnswer
    {
        POSITIVE,
        NEGATIVE,
        NO_REVIEW,
        ASK_LATER,
    }
}
