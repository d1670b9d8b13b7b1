using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.Models.List.Rows.Interfaces
{
    /// <summary>
    /// A question row that checks its input and hands back the answered question.
    /// </summary>
    public interface ISessionQuestion
    {
        void Validate();
        bool IsValid();
        SessionQuestion GetQuestion();
    }
}
