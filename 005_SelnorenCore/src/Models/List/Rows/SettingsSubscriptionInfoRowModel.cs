/*
 * Immutable settings row that holds a display value and an image string, both set once.
 */
namespace Selnoren.Core.Models.List.Rows
{
    public class SettingsSubscriptionInfoRowModel : BaseModel
    {
        public SettingsSubscriptionInfoRowModel(string value, string image)
        {
            Value = value;
            Image = image;
        }

        public string Value { get; }

        public string Image { get; }
    }
}
