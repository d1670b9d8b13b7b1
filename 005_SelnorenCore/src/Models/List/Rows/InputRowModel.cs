/*
 * Bundles a title, a validatable string input and an input type into a read-only row, all fixed at
 * construction.
 */
using Selnoren.Core.Enums;
using Selnoren.Core.Validation;

namespace Selnoren.Core.Models.List.Rows
{
	public class InputRowModel : BaseModel
	{
		public string Title { get; }
		public ValidatableObject<string> Input { get; }
		public InputTypeEnum InputTypeEnum { get; }

		public InputRowModel(string title, ValidatableObject<string> input, InputTypeEnum inputTypeEnum)
		{
			Title = title;
			Input = input;
			InputTypeEnum = inputTypeEnum;
		}
	}
}
