/*
 * Wraps one language value in a class with a settable property.
 */
namespace Selnoren.Apps.Domain.Database
{
    public class LanguageDB
    {
        public string Language { get; set; }
    }
}
