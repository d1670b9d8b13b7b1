/*
 * Wraps a ThumbnailObject for display, copying its Url to DownloadUrl and its Thumbnail at
 * construction. It also holds two commands the view can invoke: one that takes this photo as its
 * parameter and one that takes none.
 */
using Selnoren.Apps.Domain.API;
using MvvmCross.Commands;

namespace Selnoren.Core.Models
{
    public class PhotoModel : BaseModel
    {
        public PhotoModel(ThumbnailObject thumbnailObject, IMvxCommand<PhotoModel> command, IMvxCommand smallPhotoSelectedCommand)
        {
            ThumbnailObject = thumbnailObject;
            DownloadUrl = thumbnailObject.Url;
            SelectedCommand = command;
            SmallPhotoSelectedCommand = smallPhotoSelectedCommand;
            Thumbnail = thumbnailObject.Thumbnail;
        }

        public string Thumbnail { get; }
        public string DownloadUrl { get; }

        public ThumbnailObject ThumbnailObject { get; }

        public IMvxCommand<PhotoModel> SelectedCommand { get; }
        public IMvxCommand SmallPhotoSelectedCommand { get; }
    }
}
