/*
 * Presents a ChatObject as a last-message row. Text and timestamps are read from the wrapped chat
 * on each access, and HasRead picks black or red for the chevron, the bubble and the text colour.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;
using System.Windows.Input;

namespace Selnoren.Core.Models.List.Rows
{
	public class LastMessageModel : BaseModel
	{
		readonly ChatObject _chatObject;
		IColorService _colorService => Mvx.IoCProvider.Resolve<IColorService>();
		IImageService _imageService => Mvx.IoCProvider.Resolve<IImageService>();

		public LastMessageModel(ChatObject chatObject)
		{
			_chatObject = chatObject;
		}

		public ChatObject Chat => _chatObject;
		public string Message => _chatObject.LastMessage.ContentMessage;
		/// <summary>
		/// Builds the localized SendOn text, a colon, then the timestamp in dd-MM-yyyy HH:mm.
		/// </summary>
		public string TimeStampLabel => $"{"SendOn".Localize()}: {_chatObject.TimeStamp.ToString("dd-MM-yyyy HH:mm")}";
		public long TimeStamp => _chatObject.LastTimeStamp / 1000;

		public bool HasRead { get; set; }

		/// <summary>
		/// A null Topic counts as not an API message.
		/// </summary>
		public bool IsApiMessage => _chatObject.Topic?.NotificationTopic ?? false;

		public string ChevronImage => HasRead ? _imageService.ChevronRightBlack : _imageService.ChevronRightRed;
		/// <summary>
		/// API messages always show the ApiChat icon, whatever HasRead says. Other messages use the
		/// black bubble when read and the red one when unread.
		/// </summary>
		public string ChatIcon => !IsApiMessage ? HasRead ?
														_imageService.ChatBubbleBlack :
														_imageService.ChatBubbleRed : _imageService.ApiChat;
		public string TextColor => HasRead ? _colorService.ChatTextColorBlack : _colorService.ChatTextColorRed;
		public ICommand ClickCommand { get; set; }
	}
}
