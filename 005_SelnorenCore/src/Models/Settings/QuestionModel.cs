/*
 * Describes one question input: its text, placeholder, API parameter identifier, and whether it is
 * the last input.
 */
using Selnoren.Apps.Domain.API;

namespace Selnoren.Core.Models.Settings
{
    public class QuestionModel
    {
        public bool IsLastInput { get; set; }
        public string Text { get; set; }
        public string PlaceHolder { get; set; }
        public EParameterName Identifier { get; set; }
    }
}
