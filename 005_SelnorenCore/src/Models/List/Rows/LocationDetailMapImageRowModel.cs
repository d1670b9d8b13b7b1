/*
 * Holds a map image path and click command for a location detail row, plus the localized OpenMap
 * caption read on each access.
 */
using Selnoren.Core.Extensions;
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
	public class LocationDetailMapImageRowModel : BaseModel
	{
		public string ImagePath { get; set; }
		public string OpenMapLabel => "OpenMap".Localize();

		public IMvxCommand ClickCommand { get; set; }

		public LocationDetailMapImageRowModel()
		{
		}
	}
}
