/*
 * Content overlay for start-stop location selection: Show inflates its layout, fills the
 * description and button from the request model, wires the button to the model's command, adds the
 * view to the container and fades it in.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.Overlays;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Overlay;

namespace Selnoren.Droid.Shared.Views.Overlays
{
    public class StartStopSelectLocationOverlayView : IOverlay
    {
        private readonly BuildingBlockActivity _activity;
        private readonly StartStopSelectLocationOverlay _overlay;
        private ViewGroup _view;

        public StartStopSelectLocationOverlayView(BuildingBlockActivity activity, StartStopSelectLocationOverlay overlay)
        {
            _activity = activity;
            _overlay = overlay;
        }

        /// <summary>
        /// Show must run first, since _view is only assigned there; calling this earlier
        /// dereferences null.
        /// </summary>
        public ViewPropertyAnimator GetHideAnimation()
        {
            return _view.FadeOut(200, false);
        }

        public void Show(ViewGroup container)
        {
            // attachToRoot is false so the texts and handler are set before the single AddView
            // below; the fade starts only after the view is in the container.
            _view = (ViewGroup)_activity.CreateView(Resource.Layout.overlay_startstop, container, false);
            var lblDescription = _view.FindViewById<TextView>(Resource.Id.lbl_description);
            var btnAction = (TextView)_view.FindViewById<Button>(Resource.Id.btn_action);

            lblDescription.Text = _overlay.Message;
            btnAction.Text = _overlay.ButtonText;
            btnAction.Click += (s, e) => { _overlay?.Command?.Execute(); };

            container.AddView(_view);
            _view.FadeIn(150, true);
        }
    }
}
