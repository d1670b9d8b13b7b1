/*
 * Declares a rule that checks a value of type T and carries a settable validation message.
 */
namespace Selnoren.Core.Validation.Interfaces
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Check(T value);
    }
}
