/*
 * Content overlay that inflates the login layout into the container given by the activity, shows
 * the request's message and button text, and runs the request's command when the button is tapped.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.Overlays;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Overlay;

namespace Selnoren.Droid.Shared.Views.Overlays
{
    public class LoginOverlayView : IOverlay
    {
        private readonly BuildingBlockActivity _activity;
        private readonly LoginOverlay _loginOverlay;
        private ViewGroup _view;

        public LoginOverlayView(BuildingBlockActivity activity, LoginOverlay loginOverlay)
        {
            _activity = activity;
            _loginOverlay = loginOverlay;
        }

        /// <summary>
        /// Relies on Show having run, since only Show assigns _view.
        /// </summary>
        public ViewPropertyAnimator GetHideAnimation()
        {
            return _view.FadeOut(200, false);
        }

        public void Show(ViewGroup container)
        {
            // Inflated without attaching, then added once its texts and click handler are set;
            // unlike the start-stop overlay, no fade-in is started.
            _view = (ViewGroup)_activity.CreateView(Resource.Layout.overlay_login, container, false);
            var lblDescription = _view.FindViewById<TextView>(Resource.Id.lbl_description);
            var btnAction = (TextView)_view.FindViewById<Button>(Resource.Id.btn_action);

            lblDescription.Text = _loginOverlay.Message;
            btnAction.Text = _loginOverlay.ButtonText;
            btnAction.Click += (s, e) => { _loginOverlay?.Command?.Execute(); };

            container.AddView(_view);
        }
    }
}
