/*
 * Backs an expandable description row. MoreCommand toggles the visible line count and the chevron,
 * then publishes a TableUpdate message through the MvvmCross messenger with this row as its
 * subject. Lines, ShowMoreVisible and ChevronPath raise property changes, while Description and
 * ClickCommand are plain settable values.
 */
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using System.Windows.Input;

namespace Selnoren.Core.Models.List.Rows
{
	public class LocationDetailDescriptionRowModel : BaseModel
	{
		/// <summary>
		/// This is the collapsed line count that MoreCommand returns to.
		/// </summary>
		private int _defaultLines { get; } = 2;
		private int MaxLines { get; }
		private int _lines;
		private bool _showMoreVisible;
		private string _chevronPath;
		private IImageService ImageService => Mvx.IoCProvider.Resolve<IImageService>();

		public string Description { get; set; }
		public string ShowMoreLabel => "ShowMore".Localize();
		public ICommand ClickCommand { get; set; }
		
		public int Lines
		{
			get => _lines;
			set
			{
				_lines = value;
				OnPropertyChanged(nameof(Lines));
			}
		}
		public bool ShowMoreVisible
		{
			get => _showMoreVisible;
			set
			{
				_showMoreVisible = value;
				OnPropertyChanged(nameof(ShowMoreVisible));
			}
		}
		public string ChevronPath
		{
			get => _chevronPath;
			set
			{
				_chevronPath = value;
				OnPropertyChanged(nameof(ChevronPath));
			}
		}

		/// <summary>
		/// Each read builds a new command. Lines switches to _defaultLines (2) when it equals
		/// MaxLines, and to MaxLines otherwise. The chevron points up when Lines ends at MaxLines
		/// and down in every other case.
		/// </summary>
		public IMvxCommand MoreCommand => new MvxCommand(async () =>
		{
			Lines = Lines == MaxLines ? _defaultLines : MaxLines;
			ChevronPath = Lines == MaxLines ? ImageService.ChevronBlackUp : ImageService.ChevronBlackDown;

			messenger.Publish(new MapDelegateMessageModel(this)
			{
				Type = Enums.MapDelegateType.TableUpdate
			});
		});

		/// <summary>
		/// The field initializer resolves the messenger once per instance, before the constructor
		/// body runs.
		/// </summary>
		protected IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

		public LocationDetailDescriptionRowModel()
		{
		}
	}
}
