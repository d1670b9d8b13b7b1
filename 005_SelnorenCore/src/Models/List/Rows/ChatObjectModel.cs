/*
 * Presents a ChatObject as a chat list row, reading the message text, timestamps and service icon
 * from the wrapped object on each access. HasRead picks the black or red variants of the bubble
 * image and the text colour. The image and colour services are resolved from the MvvmCross
 * container on every read.
 */
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Helpers;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;
using System.Windows.Input;
namespace Selnoren.Core.Models.List.Rows
{
	public class ChatObjectModel : BaseModel
	{
		readonly ChatObject _chatObject;
		IImageService _imageService => Mvx.IoCProvider.Resolve<IImageService>();
		IColorService _colorService => Mvx.IoCProvider.Resolve<IColorService>();
		public ChatObjectModel(ChatObject chatObject)
		{
			_chatObject = chatObject;
		}

		public ChatObject Chat => _chatObject;
		public string Message => _chatObject.LastMessage.ContentMessage;
		public string TimeStampLabel => $"{_chatObject.TimeStamp.ToString("dd-MM-yyyy HH:mm")}";
		public string ImageService => ImageHelper.GetServiceImage(_chatObject.ServiceTypeEnum, LocationType.Mobile);
		public string ImageHasRead => HasRead ? _imageService.ChatBubbleBlack : _imageService.ChatBubbleRed;
		public string TextColor => HasRead ? _colorService.ChatTextColorBlack : _colorService.ChatTextColorRed;
		/// <summary>
		/// Integer division by 1000 drops the remainder, so a LastTimeStamp of 1,234,567 gives
		/// 1,234.
		/// </summary>
		public long TimeStamp => _chatObject.LastTimeStamp / 1000;
        /// <summary>
        /// Setting HasRead raises no change notification, either for itself or for ImageHasRead and
        /// TextColor.
        /// </summary>
        public bool HasRead { get; set; }

		public ICommand ClickCommand { get; set; }
	}
}
