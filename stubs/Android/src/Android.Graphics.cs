// Plain stand-in of the Android host (Mono.Android: Android.Graphics, Android.Util, Android.Text, Android.Animation): compile-only, never runs here.
using System;
using Android.Runtime;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;
        public Color(int argb) { _argb = argb; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { _argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public static implicit operator int(Color color) => color._argb;
        /// <summary>
        /// Returns the default value, which equals Transparent, for every string in this stub,
        /// while Android parses forms such as #RRGGBB and throws on a string it does not recognise.
        /// </summary>
        public static Color ParseColor(string colorString) => default;
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color DarkBlue => new Color(unchecked((int)0xFF00008B));
        public static Color Gray => new Color(unchecked((int)0xFF808080));
        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Transparent => new Color(0);
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }
    [Flags] public enum PaintFlags { AntiAlias = 1 }

    public class Typeface : Java.Lang.Object { }

    public class Point : Java.Lang.Object
    {
        public int X, Y;
        public Point(int x, int y) { X = x; Y = y; }
    }

    public sealed class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right;
        public RectF() { }
        /// <summary>
        /// Both of these constructors ignore their arguments and leave every field at zero, unlike
        /// Android's RectF, which stores the given edges.
        /// </summary>
        public RectF(Rect r) { }
        public RectF(float left, float top, float right, float bottom) { }
    }

    public class Path : Java.Lang.Object
    {
        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) { }
        public void MoveTo(float x, float y) { }
        public void LineTo(float x, float y) { }
        public void Close() { }
        public void Reset() { }

        public sealed class Direction : Java.Lang.Object
        {
            public static Direction Cw => null;
        }
    }

    public class PathEffect : Java.Lang.Object { }
    public class ColorFilter : Java.Lang.Object { }
    public class PorterDuffColorFilter : ColorFilter { public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { } }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object { public static Mode SrcIn => null; }
    }

    public class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Paint(PaintFlags flags) { }
        public virtual Color Color { get; set; }
        public virtual int Alpha { get; set; }
        public virtual float TextSize { get; set; }
        public virtual bool AntiAlias { get; set; }
        public virtual float StrokeWidth { get; set; }
        public virtual Typeface SetTypeface(Typeface typeface) => typeface;
        public virtual void GetTextBounds(string text, int start, int end, Rect bounds) { }
        public virtual void SetStyle(Style style) { }
        public virtual PathEffect SetPathEffect(PathEffect effect) => effect;

        public sealed class Style : Java.Lang.Object
        {
            public static Style FillAndStroke => null;
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        /// <summary>
        /// Null in this stub, while Android allocates a bitmap of the given size and config.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => null;

        public sealed class Config : Java.Lang.Object { public static Config Argb8888 => null; }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { }
        /// <summary>
        /// Zero here, and ClipBounds is null, while an Android canvas reports the size of its
        /// bitmap or view.
        /// </summary>
        public virtual int Width => 0;
        public virtual int Height => 0;
        public Rect ClipBounds => null;
        public bool ClipPath(Path path) => false;
        public void DrawRect(Rect r, Paint paint) { }
        public void DrawRect(RectF rect, Paint paint) { }
        public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
        public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
        public void Translate(float dx, float dy) { }
        public int Save() => 0;
        public void Restore() { }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; }
        public virtual int IntrinsicWidth => 0;
        public virtual int IntrinsicHeight => 0;
        public abstract int Opacity { get; }
        public abstract void Draw(Canvas canvas);
        public abstract void SetAlpha(int alpha);
        public abstract void SetColorFilter(ColorFilter colorFilter);
        public virtual void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        /// <summary>
        /// Does nothing here, so Bounds does not change and CopyBounds stays null, while Android's
        /// Drawable records the new bounds.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom) { }
        public Rect CopyBounds() => null;
        public virtual Drawable Mutate() => this;
        public void ClearColorFilter() { }
        public virtual void InvalidateSelf() { }
        public virtual ConstantState GetConstantState() => null;

        public abstract class ConstantState : Java.Lang.Object { public abstract Drawable NewDrawable(); }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { }
        public virtual Color Color { get; set; }
        public override int Opacity => 0;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) { }
    }

    public enum ShapeType { Rectangle = 0, Oval = 1, Line = 2, Ring = 3 }

    public class GradientDrawable : Drawable
    {
        public virtual void SetShape(ShapeType shape) { }
        public virtual void SetColor(int argb) { }
        public virtual void SetCornerRadii(float[] radii) { }
        public virtual void SetStroke(int width, Color color) { }
        public override int Opacity => 0;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) { }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shapes.Shape s) { }
        public override int Opacity => 0;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) { }
    }

    public class LayerDrawable : Drawable
    {
        public LayerDrawable(Drawable[] layers) { }
        public override int Opacity => 0;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) { }
    }

    public class RippleDrawable : LayerDrawable
    {
        public RippleDrawable(Content.Res.ColorStateList color, Drawable content, Drawable mask) : base(null) { }
    }

    public class StateListDrawable : Drawable
    {
        public void AddState(int[] stateSet, Drawable drawable) { }
        public override int Opacity => 0;
        public override void Draw(Canvas canvas) { }
        public override void SetAlpha(int alpha) { }
        public override void SetColorFilter(ColorFilter colorFilter) { }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object { }
    public class RectShape : Shape { }
    public class RoundRectShape : RectShape { public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii) { } }
}

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject { }
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public class DisplayMetrics : Java.Lang.Object
    {
    }

    public class TypedValue : Java.Lang.Object
    {
        public int Data;
        public static float ComplexToDimension(int data, DisplayMetrics metrics) => 0;
        /// <summary>
        /// Returns 0 for every unit and value in this stub, while Android converts the value, for
        /// example from dips to pixels using the display density.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => 0;
    }

    public static class Log
    {
        public static int Debug(string tag, string msg) => 0;
        public static int Error(string tag, string msg) => 0;
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1, ClassNumber = 2, ClassPhone = 3, TextVariationEmailAddress = 32, TextVariationPassword = 128,
        NumberVariationPassword = 16, TextVariationPersonName = 96, NumberFlagSigned = 4096, NumberFlagDecimal = 8192, TextFlagNoSuggestions = 524288
    }

    public class TextPaint : Graphics.Paint { public TextPaint(Graphics.PaintFlags flags) { } }

    public abstract class Layout : Java.Lang.Object
    {
        /// <summary>
        /// Always 0 here, while Android returns the height of the laid-out text.
        /// </summary>
        public int Height => 0;
        public void Draw(Graphics.Canvas canvas) { }

        public sealed class Alignment : Java.Lang.Object { public static Alignment AlignCenter => null; }
    }

    public class StaticLayout : Layout
    {
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad) { }
    }

    public static class TextUtils
    {
        public sealed class TruncateAt : Java.Lang.Object { public static TruncateAt End => null; }
    }

    public class AfterTextChangedEventArgs : EventArgs { }
    public interface IEditable : Java.Lang.ICharSequence { }
    public interface ISpanned : Java.Lang.ICharSequence { }
    public class SpannableStringBuilder : Java.Lang.Object, IEditable, ISpanned { }
    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }
    public static class Html
    {
        /// <summary>
        /// Null for any source here, while Android returns the parsed styled text.
        /// </summary>
        public static ISpanned FromHtml(string source) => null;
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => null;
    }
    public interface ITransformationMethod : IJavaObject { }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : IJavaObject { }
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod { public static IMovementMethod Instance => null; }
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod { public static PasswordTransformationMethod Instance => null; }
    public class SingleLineTransformationMethod : Java.Lang.Object, ITransformationMethod { public static SingleLineTransformationMethod Instance => null; }
}

namespace Android.Animation
{
    public interface ITimeInterpolator : IJavaObject { }
    public interface ITypeEvaluator : IJavaObject { }
    public class ArgbEvaluator : Java.Lang.Object, ITypeEvaluator { }

    public abstract class Animator : Java.Lang.Object
    {
        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;
        /// <summary>
        /// Start does nothing in this stub, so AnimationStart, AnimationEnd and ValueAnimator's
        /// Update never fire, unlike Android, which runs the animation and raises them.
        /// </summary>
        public virtual void Start() { }
        public virtual void Cancel() { }
        public abstract Animator SetDuration(long duration);
        public abstract void SetInterpolator(ITimeInterpolator value);
    }

    public class ValueAnimator : Animator
    {
        /// <summary>
        /// The given values are ignored and AnimatedValue stays null, while Android's AnimatedValue
        /// reports the current value of the animation.
        /// </summary>
        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator();
        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator();
        public static ValueAnimator OfObject(ITypeEvaluator evaluator, params Java.Lang.Object[] values) => new ValueAnimator();
        public override Animator SetDuration(long duration) => this;
        public override void SetInterpolator(ITimeInterpolator value) { }
        public Java.Lang.Object AnimatedValue => null;
        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public class AnimatorUpdateEventArgs : EventArgs { public ValueAnimator Animation => null; }
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : global::Android.Animation.ITimeInterpolator { }
    public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { }
    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator { }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object { }
    public abstract class MetricAffectingSpan : CharacterStyle
    {
        public abstract void UpdateDrawState(TextPaint tp);
        public abstract void UpdateMeasureState(TextPaint textPaint);
    }
    public class ClickableSpan : CharacterStyle { }
    public class URLSpan : ClickableSpan { public URLSpan(string url) { } }
    public class UnderlineSpan : CharacterStyle { }
    public class ForegroundColorSpan : CharacterStyle { public ForegroundColorSpan(Graphics.Color color) { } }
}
