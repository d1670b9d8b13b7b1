/*
 * Immutable settings row that pairs a title with a display value, both set once in the
 * constructor.
 */
using Selnoren.Core.Models.List.Rows.Interfaces;

namespace Selnoren.Core.Models.List.Rows
{
    public class SettingsKeyValueRowModel : BaseModel
    {
        public string Title { get; }

        public string Value { get; }

        public SettingsKeyValueRowModel(string title, string value)
        {
            Title = title;
            Value = value;
        }
    }
}
