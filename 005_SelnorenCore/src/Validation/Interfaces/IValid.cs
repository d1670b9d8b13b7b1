/*
 * Declares one read-only IsValid flag for objects that report their own validity.
 */
namespace Selnoren.Core.Validation.Interfaces
{
    public interface IValid
    {
        bool IsValid { get; }
    }
}
