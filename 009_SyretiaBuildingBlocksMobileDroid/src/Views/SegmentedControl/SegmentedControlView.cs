/*
 * Builds a segmented control: a frame holds a sliding indicator view beneath a horizontal row of
 * equal-width text items. SetItems creates one text view per item and tags it with its index. A
 * tap reaches OnClick, which passes that index to SetSelected. SetSelected cross-fades the text
 * colours, animates the indicator to the tapped item's left edge, stores the index and calls
 * SelectionChanged. The indicator's size is set only after a layout pass, and it stays hidden
 * until the first selection animation ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Object = Java.Lang.Object;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.SegmentedControl {
    [Register("Syterel.SegmentedControl")]
    public class SegmentedControlView : FrameLayout, View.IOnClickListener {

        /// <summary>
        /// A value of -1 means nothing is selected; SetItems resets the index to this value.
        /// </summary>
        private int _selectedIndex = -1;
        /// <summary>
        /// Setting goes through SetSelected, so a value past the last item is ignored and a
        /// negative value clears the selection.
        /// </summary>
        public int SelectedIndex {
            get => _selectedIndex;
            set => SetSelected(value);
        }

        private float _indicatorBorderWidth;
        private float _cornerRadius;
        private float _indicatorCornerRadius;
        private float _textSize;
        private Color _selectedTextColor;
        private Color _defaultTextColor;
        private Color _indicatorBorderColor;
        private Color _indicatorColor;
        /// <summary>
        /// When given as an attribute, it replaces the indicator background that would otherwise be
        /// generated from the colours.
        /// </summary>
        private Drawable _indicatorDrawable;
        private IEnumerable<object> _itemsSource;
        private LinearLayout _itemsContainer;
        private View _indicatorView;
        /// <summary>
        /// Item views in display order; an item's position in this list equals its Tag and its
        /// selection index.
        /// </summary>
        private List<TextView> _itemViews = new List<TextView>();
        private Typeface _typeFace;

        public IEnumerable<object> ItemsSource {
            get => _itemsSource;
            set {
                _itemsSource = value;
                SetItems(_itemsSource);
            }
        }

        /// <summary>
        /// Called with the new index after a non-negative selection; clearing the selection does
        /// not call it.
        /// </summary>
        public Action<int> SelectionChanged { get; set; }

        public SegmentedControlView(Context context) : this(context, null) { }

        public SegmentedControlView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public SegmentedControlView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) {
            Init(attrs);
        }
        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object; Init does not run here, so
        /// no child views are created.
        /// </summary>
        public SegmentedControlView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Resource defaults are loaded first, so a control created in code with no attributes
        /// still has colours and a text size. Attributes from XML then override them.
        /// </summary>
        private void Init(IAttributeSet attrs) {
            _defaultTextColor = Context.GetColorCompat(Resource.Color.segmentedControlDefaultTextColor);
            _selectedTextColor = Context.GetColorCompat(Resource.Color.segmentedControlSelectedTextColor);
            _indicatorColor = Context.GetColorCompat(Resource.Color.segmentedControlIndicatorColor);
            _indicatorBorderColor = Context.GetColorCompat(Resource.Color.segmentedControlIndicatorBorderColor);
            _indicatorBorderWidth = 0;
            _cornerRadius = 0;
            _indicatorCornerRadius = 0;
            _textSize = Context.GetDimension(Resource.Dimension.segmentedcontrol_text_size);

            if (attrs != null) {
                TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.SegmentedControl, 0, 0);
                try {
                    _defaultTextColor = a.GetColor(Resource.Styleable.SegmentedControl_defaultTextColor, Context.GetColorCompat(Resource.Color.segmentedControlDefaultTextColor));
                    _selectedTextColor = a.GetColor(Resource.Styleable.SegmentedControl_selectedTextColor, Context.GetColorCompat(Resource.Color.segmentedControlSelectedTextColor));
                    _indicatorBorderColor = a.GetColor(Resource.Styleable.SegmentedControl_indicatorBorderColor, Context.GetColorCompat(Resource.Color.segmentedControlIndicatorBorderColor));
                    _indicatorColor = a.GetColor(Resource.Styleable.SegmentedControl_indicatorColor, Context.GetColorCompat(Resource.Color.segmentedControlIndicatorColor));
                    _indicatorDrawable = a.GetDrawable(Resource.Styleable.SegmentedControl_indicatorDrawable);
                    _indicatorBorderWidth = a.GetDimension(Resource.Styleable.SegmentedControl_indicatorBorderWidth, 0);
                    _cornerRadius = a.GetDimension(Resource.Styleable.SegmentedControl_cornerRadius, 0);
                    _indicatorCornerRadius = a.GetDimension(Resource.Styleable.SegmentedControl_cornerRadius, 0);

                    // The typeface is loaded only when the attribute is present; otherwise items
                    // keep their default font.
                    if (a.HasValue(Resource.Styleable.SegmentedControl_typeFace)) {
                        var resource = a.GetResourceId(Resource.Styleable.SegmentedControl_typeFace, -1);
                        _typeFace = Context.GetTypeface(resource);
                    }
                    _textSize = a.GetDimension(Resource.Styleable.SegmentedControl_textSize, Context.GetDimension(Resource.Dimension.segmentedcontrol_text_size));
                } finally {
                    // Recycle runs in finally, so the typed array is returned even if reading an
                    // attribute throws.
                    a.Recycle();
                }
            }

            // The container fills the control (-1 is match-parent). The indicator starts with zero
            // width and hidden, until its size is known and a selection is made.
            _itemsContainer = new LinearLayout(Context) { LayoutParameters = new FrameLayout.LayoutParams(-1, -1) };
            _indicatorView = new View(Context) {
                LayoutParameters = new FrameLayout.LayoutParams(0, -1),
                Visibility = ViewStates.Gone
            };

            // The indicator background is chosen in order: an explicit drawable, then a rounded
            // shape if a radius is set, then a plain rectangle.
            if (_indicatorDrawable != null) {
                _indicatorView.Background = _indicatorDrawable;
            } else if (_indicatorCornerRadius > 0) {
                _indicatorView.SetRoundedBackground(_indicatorColor, _indicatorBorderColor, (int)_indicatorBorderWidth, _indicatorCornerRadius);
            } else {
                _indicatorView.SetRectangularBackground(_indicatorColor, _indicatorBorderColor, (int)_indicatorBorderWidth);
            }

            if (_cornerRadius > 0) {
                // Only a plain colour background set on the control is rounded; any other
                // background type is left as it is.
                if (Background is ColorDrawable colorBackground) {
                    this.SetRoundedBackground(colorBackground.Color, _cornerRadius);
                }
            }

            // The indicator is added first, so it is drawn beneath the item texts.
            AddView(_indicatorView);
            AddView(_itemsContainer);
        }

        /// <summary>
        /// A null or empty list returns early and leaves the current items and selection in place.
        /// Otherwise the selection is reset, and each item becomes a text view showing its
        /// ToString.
        /// </summary>
        public void SetItems(IEnumerable<object> items) {
            if (items == null || !items.Any())
                return;

            // Builds from the argument, replacing any item views from an earlier list.
            _itemViews.Clear();
            _itemsContainer.RemoveAllViews();
            _selectedIndex = -1;
            _indicatorView.Visibility = ViewStates.Gone;
            var itemList = items.ToList();
            for (var i = 0; i < itemList.Count; i++) {
                // A width of 0 with weight 1 shares the row equally: three items in a 300 px wide
                // container get 100 px each.
                var item = new AndroidX.AppCompat.Widget.AppCompatTextView(Context) {
                    LayoutParameters = new LinearLayout.LayoutParams(0, -1, 1f),
                    Text = itemList[i].ToString(),
                    Tag = i,
                    Gravity = GravityFlags.Center
                };
                item.SetTextSize(ComplexUnitType.Px, _textSize);
                item.SetTextColor(_defaultTextColor);
                // Each item sends taps to this control's OnClick, which reads the index back from
                // the Tag.
                item.SetOnClickListener(this);
                item.AddRippleBackground(Context.GetColorCompat(Resource.Color.ripple));

                if (_typeFace != null) {
                    item.Typeface = _typeFace;
                }

                _itemViews.Add(item);

                _itemsContainer.AddView(item);
            }

            //When drawers are being used on the Layout, we have to wait for the DOM to finish adding the itemsContainer with its actual width
            //before we calculate and set the size of the indicator view
            _itemsContainer.RequestLayout();
            _itemsContainer.Post(() => {
                // Since every item has the same weight, the first item's width serves as the
                // indicator width for every position.
                _indicatorView.LayoutParameters = new FrameLayout.LayoutParams(_itemViews[0].Width, _itemsContainer.Height);
            });
        }

        /// <summary>
        /// With a positive corner radius, the canvas is clipped to a rounded rectangle over its
        /// clip bounds before the base drawing runs.
        /// </summary>
        protected override void OnDraw(Canvas canvas) {
            if (_cornerRadius > 0) {
                var path = new Path();
                path.AddRoundRect(new RectF(canvas.ClipBounds), _cornerRadius, _cornerRadius, Path.Direction.Cw);
                canvas.ClipPath(path);
            }

            base.OnDraw(canvas);
        }

        /// <summary>
        /// Only the item text views register this listener, and each one's Tag holds the index set
        /// in SetItems.
        /// </summary>
        public void OnClick(View v) {
            if (v is TextView) {
                SetSelected((int)v.Tag);
            }
        }

        /// <summary>
        /// Reselecting the current index, or asking for an index past the last item, does nothing.
        /// </summary>
        private void SetSelected(int index) {
            if (index == _selectedIndex || index >= _itemViews.Count)
                return;

            // A negative index fades the current item back to the default colour, hides the
            // indicator and stores the index, without calling SelectionChanged.
            if (index < 0) {
                if (_selectedIndex >= 0) {
                    _itemViews[_selectedIndex].UpdateTextColor(_selectedTextColor, _defaultTextColor, 150);
                }
                _indicatorView.Visibility = ViewStates.Gone;
                _selectedIndex = index;
                return;
            }

            if (_selectedIndex >= 0) {
                _itemViews[_selectedIndex].UpdateTextColor(_selectedTextColor, _defaultTextColor, 150);
            }

            // The new item fades from the default to the selected colour while the previous one
            // fades the other way, both with a duration of 150.
            TextView selectedView = _itemViews[index];
            selectedView.UpdateTextColor(_defaultTextColor, _selectedTextColor, 150);

            Rect selectedRect = new Rect();
            selectedView.GetDrawingRect(selectedRect);
            // Converts the item's rectangle into this control's coordinates, so Left is the x
            // position the indicator slides to.
            OffsetDescendantRectToMyCoords(selectedView, selectedRect);
            var anim = _indicatorView.SetXPosition(_indicatorView.GetX(), selectedRect.Left, 150, false);
            anim.SetInterpolator(new AccelerateInterpolator());
            // The indicator becomes visible only when the slide ends, so on the first selection it
            // moves unseen and then appears under the item.
            anim.AnimationEnd += (s, e) => {
                _indicatorView.Visibility = ViewStates.Visible;
            };
            anim.Start();

            // The index and the callback update at once, before the animation finishes.
            _selectedIndex = index;
            SelectionChanged?.Invoke(_selectedIndex);
        }
    }
}
