/*
 * Holds one label string, fixed at construction, for a contact information row.
 */
using Selnoren.Core.Extensions;

namespace Selnoren.Core.Models.List.Rows
{
	public class LocationDetailContactInformationInfoRowModel : BaseModel
	{
		public string Label { get; }

		public LocationDetailContactInformationInfoRowModel(string label)
		{
			Label = label;
		}
	}
}
