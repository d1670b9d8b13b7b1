/*
 * Language entry with a Code and a Label; DisplayName and ToString both return Label for display.
 */
namespace Selnoren.Core.Models
{
    public class LanguageModel
    {
        public string DisplayName
        {
            get => Label;
        }

        public string Code { get; set; }
        public string Label { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }
}
