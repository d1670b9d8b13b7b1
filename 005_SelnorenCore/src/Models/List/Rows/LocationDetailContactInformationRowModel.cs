/*
 * Holds a contact row's icon path, shown value and click command, all fixed at construction. The
 * constructor's label argument becomes Value.
 */
using Selnoren.Core.Extensions;
using MvvmCross.Commands;
using System.Drawing;

namespace Selnoren.Core.Models.List.Rows
{
	public class LocationDetailContactInformationRowModel : BaseModel
	{
		public string ImagePath { get; }
		public string Value { get; }
		/// <summary>
		/// Website rows use the #008FEE colour, and all other rows use black.
		/// </summary>
		public Color LabelColor => IsWebsite ? "#008FEE".ToColor() : "#000000".ToColor();
		public bool IsWebsite { get; set; }
		public IMvxCommand ClickCommand { get; }

		public LocationDetailContactInformationRowModel(string imagePath, string label, IMvxCommand clickCommand)
		{
			ImagePath = imagePath;
			Value = label;

			ClickCommand = clickCommand;
		}
	}
}
