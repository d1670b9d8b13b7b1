/*
 * Holds an icon path, a title and an optional value for a location service row. The longer
 * constructor also sets a more-info command and its caption, which otherwise stay null.
 */
using MvvmCross.Commands;

namespace Selnoren.Core.Models.List.Rows
{
	public class LocationDetailServicesRowModel : BaseModel
	{
		/// <summary>
		/// Both constructors overwrite this initializer, so calling the first one without a value
		/// leaves Value null, not empty.
		/// </summary>
		public string Value { get; } = string.Empty;

		public LocationDetailServicesRowModel(string imagePath, string title, string value = null)
		{
			ImagePath = imagePath;
			Title = title;
			Value = value;
		}

		public LocationDetailServicesRowModel(string imagePath, string title, string value, IMvxCommand<LocationDetailServicesRowModel> moreInfoCommand, string moreInfoText)
		{
			ImagePath = imagePath;
			Title = title;
			Value = value;
			MoreInfoCommand = moreInfoCommand;
			MoreInfoText = moreInfoText;
		}

		public string ImagePath { get; }
		public string Title { get; }
		public IMvxCommand<LocationDetailServicesRowModel> MoreInfoCommand { get; }
		public string MoreInfoText { get; }
	}
}
