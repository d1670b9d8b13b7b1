/*
 * Holds a dropdown row's title, button title, items and command, and keeps DisplayName in step
 * with the selected object.
 */
using System.Collections.Generic;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace Selnoren.Core.Models.List.Rows
{
	public class DropDownRowModel : BaseModel
	{
		private object _selectedObject;
		public string Title { get; set; }
		public ICommand DropDownCommand { get; set; }
		public IEnumerable<object> DropDownItems { get; set; }

		public string DisplayName
		{
			get => _displayName;
			set
			{
				_displayName = value;
				OnPropertyChanged(nameof(DisplayName));
			}
		}

		public string BtnTitle { get; set; }

		/// <summary>
		/// Each assignment copies value.ToString() into DisplayName, so the value must not be null.
		/// DisplayName's change is raised before SelectedObject's.
		/// </summary>
		public object SelectedObject
		{
			get => _selectedObject;
			set
			{
				_selectedObject = value;
				DisplayName = value.ToString();
				OnPropertyChanged(nameof(SelectedObject));
			}
		}
		private string _displayName;
	}
}
