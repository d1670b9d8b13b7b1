/*
 * Draws a cluster marker as a pie split between items with and without services, covered by a
 * white centre circle that leaves only a ring showing.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

namespace Selnoren.Droid.Shared.Views.Components
{
    public class ClusterMarkerDrawable : Drawable
    {
        private readonly int _total;
        private readonly int _without;
        private Paint _whitePaint;
        private Paint _servicesPaint;
        private Paint _noServicesPaint;

        public ClusterMarkerDrawable(int total, int without)
        {
            _total = total;
            _without = without;
            _whitePaint = new Paint { Color = Color.White };
            _servicesPaint = new Paint { Color = global::Android.App.Application.Context.GetColorCompat(Resource.Color.markerDefault) };
            _noServicesPaint = new Paint { Color = global::Android.App.Application.Context.GetColorCompat(Resource.Color.markerInformational), Alpha = 191 };
        }

        public override void Draw(Canvas canvas)
        {
            var rectangle = new RectF(0, 0, canvas.Width, canvas.Height);
            // Sweep in degrees for the share without services: a total of 4 with 1 without gives
            // 0.25 × 360 = 90.
            var withoutArc = (1.0f * _without / _total) * 100 / 100 * 360;
            // Starting at 270, which is twelve o'clock, the services slice sweeps clockwise over
            // the rest of the circle. The other slice fills the gap from 270 − withoutArc back up
            // to the top.
            canvas.DrawArc(rectangle, 270, 360 - withoutArc, true, _servicesPaint);
            canvas.DrawArc(rectangle, 270 - withoutArc, withoutArc, true, _noServicesPaint);
            canvas.DrawCircle(canvas.Width / 2, canvas.Height / 2, canvas.Width / 2.3f, _whitePaint);
        }

        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter? colorFilter)
        {
        }

        public override int Opacity => 0;
    }
}
