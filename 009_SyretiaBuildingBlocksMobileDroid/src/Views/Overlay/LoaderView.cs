/*
 * Inflates a loader layout into this FrameLayout and reads and writes the layout's message
 * TextView. Setting a message also switches the TextView's visibility, so the message only takes
 * space when it has text.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Overlay
{
    /// <summary>
    /// Full-size loading indicator with an optional message below it.
    /// </summary>
    public class LoaderView : FrameLayout
    {
        private TextView _loadingMessage;

        public LoaderView(Context context) : base(context)
        {
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.buildingblock_loader, this, true);
            // With attachToRoot set to true, Inflate returns this view itself, so the lookup
            // searches the children just inflated into it.
            _loadingMessage = view.FindViewById<TextView>(Resource.Id.tvLoadingMessage);
        }

        /// <summary>
        /// This constructor skips inflation and leaves _loadingMessage null, so the getter then
        /// returns null and the setter does nothing.
        /// </summary>
        protected LoaderView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string GetLoadingMessage()
        {
            return _loadingMessage?.Text;
        }

        /// <summary>
        /// A null or empty message hides the text.
        /// </summary>
        public void SetLoadingMessage(string message)
        {
            if (_loadingMessage == null)
            {
                return;
            }

            _loadingMessage.Text = message;
            _loadingMessage.Visibility = string.IsNullOrEmpty(message) ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
