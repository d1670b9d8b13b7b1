/*
 * Immutable number with a unit postfix. Text, DisplayName and ToString all give "{Value}
 * {postfix}", so 3 with "days" shows as "3 days".
 */
using MvvmCross.Commands;

namespace Selnoren.Core.Models
{
    public class UnitModel : BaseModel
    {
        private readonly string _postfix;

        public int Value { get; }
        public string Text
        {
            get => $"{Value} {_postfix}";
        }

        public UnitModel(int value, string postfix)
        {
            Value = value;
            _postfix = postfix;
        }

        public string DisplayName
        {
            get => Text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
