/*
 * Toolbar that shows its title in its own single-line text view instead of the built-in title. The
 * text view is created on first use, and SetTitle, TitleFormatted and Title all read and write its
 * text. TitleCentered, ToolbarTitleFontResource and ToolbarTitleColor are read only at that first
 * creation, so they must be set before the title is first assigned or read.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Widget;
using Java.Lang;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using String = Java.Lang.String;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Toolbars {
    [Register("Syterel.CustomTitleToolbar")]
    public class CustomTitleToolbar : Toolbar {
        public bool TitleCentered { get; set; }

        public int ToolbarTitleFontResource { get; set; }

        public int ToolbarTitleColor { get; set; }

        AppCompatTextView _titleTextView;

        public CustomTitleToolbar(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public CustomTitleToolbar(Context context) : base(context) { }

        public CustomTitleToolbar(Context context, IAttributeSet attrs) : base(context, attrs) {
        }

        public CustomTitleToolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) {
        }

        /// <summary>
        /// Resolves the string resource and sends it to the custom title view rather than to the
        /// base toolbar title.
        /// </summary>
        public override void SetTitle(int resId) {
            Title = Resources.GetString(resId);
        }

        /// <summary>
        /// Converts between the Java char sequence and the text view's string in both directions; a
        /// null value becomes an empty title.
        /// </summary>
        public override ICharSequence TitleFormatted {
            get { return new String(GetCenteredTitleTextView().Text ?? string.Empty); }
            set { GetCenteredTitleTextView().Text = value?.ToString() ?? string.Empty; }
        }

        public string Title {
            get { return GetCenteredTitleTextView().Text; }
            set { GetCenteredTitleTextView().Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Creates the title view on first call, styles it and adds it to the toolbar once; later
        /// calls return the same view.
        /// </summary>
        AppCompatTextView GetCenteredTitleTextView() {
            if (_titleTextView == null) {
                _titleTextView = new AppCompatTextView(Context);
                _titleTextView.SetSingleLine();
                _titleTextView.Ellipsize = TextUtils.TruncateAt.End;
                TextViewCompat.SetTextAppearance(_titleTextView, Resource.Style.CustomTitleToolbar_TitleStyle);

                // A resource id of zero or less means no font was set, so the text appearance's
                // typeface stays.
                if (ToolbarTitleFontResource > 0) {
                    _titleTextView.Typeface = Context.GetTypeface(ToolbarTitleFontResource);
                }
                // The colour is a resource id resolved through the context; zero means none was
                // set.
                if (ToolbarTitleColor > 0)
                {
                    _titleTextView.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(Context.GetColorCompat(ToolbarTitleColor)));
                }
                // Centre gravity in the toolbar layout params places the title in the middle of
                // the bar, and its text is centred inside it.
                if (TitleCentered) {
                    _titleTextView.Gravity = Android.Views.GravityFlags.Center;
                    _titleTextView.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent) {
                        Gravity = (int)Android.Views.GravityFlags.Center
                    };
                } else {
                    _titleTextView.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                }
                AddView(_titleTextView);
            }

            return _titleTextView;
        }
    }
}
