/*
 * Text span that swaps in a given Typeface. It applies the typeface both when text is measured and
 * when it is drawn, so layout widths match the rendered font.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Selnoren.Droid.Shared.Spans
{
    public class CustomTypefaceSpan : MetricAffectingSpan
    {
        private readonly Typeface _typeface;

        public CustomTypefaceSpan(Typeface typeface)
        {
            _typeface = typeface;
        }

        public override void UpdateDrawState(TextPaint drawState)
        {
            Apply(drawState);
        }

        public override void UpdateMeasureState(TextPaint paint)
        {
            Apply(paint);
        }

        private void Apply(Paint paint)
        {
            paint.SetTypeface(_typeface);
        }
    }
}
