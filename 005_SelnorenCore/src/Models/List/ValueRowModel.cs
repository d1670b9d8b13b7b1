/*
 * A list row that shows one string value, fixed at construction.
 */
namespace Selnoren.Core.Models.List
{
    public class ValueRowModel : BaseModel
    {
        public string Value { get; }

        public ValueRowModel(string value)
        {
            Value = value;
        }
    }
}
