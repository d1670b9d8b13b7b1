/*
 * Shows a remote image by URL or an inline image from a base64 string, loaded into the view
 * through Glide. Placeholder resource ids come from XML attributes or can be set in code; 0 means
 * no placeholder. Assigning Url or Base64 triggers loading at once, but nothing is loaded while
 * the view is not Visible, and this class does not retry later.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Bumptech.Glide;
using Bumptech.Glide.Load.Resource.Drawable;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Google.Android.Material.ImageView;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.ImageViews
{
    [Register("Syterel.UrlImageView")]
    public class UrlImageView : ShapeableImageView
    {
        private string _url;
        private string _base64;

        public UrlImageView(Context context) : this(context, null)
        {
        }

        public UrlImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public UrlImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init(attrs);
        }

        /// <summary>
        /// Without XML attributes, all three placeholder ids stay 0.
        /// </summary>
        private void Init(IAttributeSet attrs)
        {
            if (attrs == null)
            {
                return;
            }

            var typedArray = Context?.ObtainStyledAttributes(attrs, Resource.Styleable.UrlImageView);
            PlaceholderResourceId = typedArray.GetResourceId(Resource.Styleable.UrlImageView_placeholderResourceId, 0);
            LoadingPlaceholderResourceId = typedArray.GetResourceId(Resource.Styleable.UrlImageView_loadingPlaceholderResourceId, 0);
            ErrorPlaceholderResourceId = typedArray.GetResourceId(Resource.Styleable.UrlImageView_errorPlaceholderResourceId, 0);
            typedArray.Recycle();
        }

        public string Url
        {
            get => _url;
            set
            {
                // The value is trimmed before it is stored, so the getter returns the trimmed
                // string, or null if null was set.
                _url = value?.Trim();
                LoadUrl(_url);
            }
        }

        public string Base64
        {
            get => _base64;
            set
            {
                _base64 = value;
                ShowBase64(_base64);
            }
        }

        public int PlaceholderResourceId { get; set; }

        public int LoadingPlaceholderResourceId { get; set; }

        public int ErrorPlaceholderResourceId { get; set; }

        #region Public Methods

        /// <summary>
        /// A string that is not a well-formed absolute URI is silently ignored, and the current
        /// image is left as it was.
        /// </summary>
        public virtual void LoadUrl(string url)
        {
            if (Visibility != ViewStates.Visible || !Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return;
            }

            // A general placeholder takes priority: the same drawable is used for both loading and
            // error, and the separate loading and error ids are ignored.
            if (PlaceholderResourceId != 0)
            {
                Glide.With(this).Load(url).Placeholder(PlaceholderResourceId).Error(PlaceholderResourceId).Into(this);
                return;
            }

            // Without a general placeholder, the loading and error placeholders are each applied
            // only if set, so either can be used alone.
            var request = Glide.With(this).Load(url);
            if (LoadingPlaceholderResourceId != 0)
            {
                request = request.Placeholder(LoadingPlaceholderResourceId);
            }

            if (ErrorPlaceholderResourceId != 0)
            {
                request = request.Error(ErrorPlaceholderResourceId);
            }

            request.Into(this);
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException on invalid input, and this method does
        /// not catch it. The decoded bytes are loaded as a bitmap, not fetched from a URL.
        /// </summary>
        public virtual void ShowBase64(string base64)
        {
            if (Visibility != ViewStates.Visible || string.IsNullOrEmpty(base64))
            {
                return;
            }

            byte[] decodedBytes = Convert.FromBase64String(base64);
            Glide
                .With(this)
                .AsBitmap()
                .Load(decodedBytes)
                .Into(this);
        }

        #endregion
    }
}
