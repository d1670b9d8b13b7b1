/*
 * Stay option with a Name and a numeric Value; DisplayName and ToString both return Name.
 */
namespace Selnoren.Core.Models
{
    public class StayDuration
    {
        public string DisplayName
        {
            get => Name;
        }

        public string Name { get; set; }
        public int Value { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
