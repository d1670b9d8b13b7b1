/*
 * Holds two feedback values, with Sad as the zero default.
 */
namespace Selnoren.Apps.Domain.API
{
    public enum FeedbackType
    {
        Sad,
        Happy
    }
}
