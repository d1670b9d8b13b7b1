/*
 * A FrameLayout-based bottom tab bar that holds up to five BottomNavigationItem entries.
 * CreateItems(LinearLayout) inflates one equally weighted view per item into the given layout, and
 * size changes, item edits, typeface changes and state restores all call CreateItems. Selection
 * changes, whether from a click or from SetCurrentItem, go through UpdateItems. UpdateItems first
 * lets the optional TabSelectedListener veto the change, then animates only the newly selected tab
 * and the previously selected tab. Badges are stored in a five-slot _notifications array that
 * lines up with _items by position, and UpdateNotifications draws them onto each item view's
 * label. The selected index, items and badges are saved in a Bundle and read back in
 * OnRestoreInstanceState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.Core.Widget;
using AndroidX.Interpolator.View.Animation;
using MvvmCross.ViewModels;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;
using Java.Lang;
using Exception = System.Exception;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.BottomNavigation
{
    /**
     * A Bottom Navigation Bar is a great way to hold 3 to 5 navigation items in your application. 
     */

    [Register("Syterel.BottomNavigation")]
    public partial class BottomNavigationView : FrameLayout
    {
        private LinearLayout _linearLayoutContainer;


        private Typeface _titleTypeface;
        private Typeface _notificationTypeface;

        /// <summary>
        /// Text sizes are in pixels, because GetDimension returns pixels and SetTextSize is called
        /// with ComplexUnitType.Px.
        /// </summary>
        private float _activeTextSize;
        private float _inactiveTextSize;
        private float _maxTextSize;
        private float _minTextSize;

        private int _bottomNavigationHeight;

        private Color _activeColor;
        private Color _inactiveColor;
        private Color _disabledColor;
        private Color _notificationTextColor;
        private Color _notificationBackgroundColor;

        private Drawable _notificationBackgroundDrawable;

        /// <summary>
        /// Defaults to 0, so the first item is drawn as selected until another index is chosen.
        /// </summary>
        public int CurrentSelectedIndex {get; private set; }

        public ITabLocalizer TabLocalizer { get; set; }

        /// <summary>
        /// Passed as itemPosition to UpdateNotifications to refresh every badge instead of a single
        /// position.
        /// </summary>
        private const int UpdateAllNotifications = -1;

        /// <summary>
        /// A listener for catching tab changes
        /// </summary>      
        public interface IOnTabSelectedListener
        {
            /// <summary>
            /// Called when a tab has been selected
            /// </summary>
            /// <returns>If true the application will navigate to this tab, else it will be ignored. 
            /// This means you can intercept the fragment swap/replace allowing you to perform other changes first. </returns>
            bool OnTabSelected(int position, bool wasAlreadySelected);
        }

        /// <summary>
        /// Callback used when retrieving Localized Bottom Tab Text(titles).
        /// </summary>
        public interface ITabLocalizer
        {
            /// <summary>
            /// Receives the raw Title and the item's position, and CreateItems displays the
            /// returned string instead of Title.
            /// </summary>
            string Localize(string title, int index);
        }

        /// <summary>
        /// When null, every tab change goes ahead without asking anyone.
        /// </summary>
        public IOnTabSelectedListener TabSelectedListener { get; set; }

        public BottomNavigationView(Context context) : this(context, null) { }

        public BottomNavigationView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        private List<BottomNavigationItem> _items = new List<BottomNavigationItem>();
        private List<View> _itemViews = new List<View>();
        /// <summary>
        /// Indexed by item position. The five slots match the five-item cap that AddItem and
        /// AddItems enforce.
        /// </summary>
        private bool[] _itemsEnabledStates = {true, true, true, true, true};
        /// <summary>
        /// Indexed by item position, and a null slot means that item shows no badge.
        /// </summary>
        private BottomNavigationNotification[] _notifications = new BottomNavigationNotification[5];

        /// <summary>
        /// Duration in milliseconds of the badge scale and fade animation.
        /// </summary>
        private int _notificationAnimationDuration = 150;

        public BottomNavigationView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {            
            Init(attrs);
        }

        protected BottomNavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        

        /// <summary>
        /// Item views can only be built once the view has a width, because
        /// CreateItems(LinearLayout) returns early when the padded width is zero.
        /// </summary>
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            CreateItems();
        }
         
        protected override IParcelable OnSaveInstanceState()
        {
            var bundle = new Bundle();
            // These keys must match the ones read in OnRestoreInstanceState.
            bundle.PutInt("selectedIndex", CurrentSelectedIndex);
            // The base state is nested under "baseState", so the superclass later gets back
            // exactly what it produced.
            bundle.PutParcelableArrayList("badges", _notifications.ToArray());
            bundle.PutParcelableArrayList("items", _items.ToArray());
            bundle.PutParcelable("baseState", base.OnSaveInstanceState());
            return bundle;
        }

        protected override void OnRestoreInstanceState(IParcelable state)
        {
            IParcelable savedState = null;

            try
            {
                // A Bundle is the shape OnSaveInstanceState writes. Any other parcelable is handed
                // to the base class untouched.
                if (state is Bundle bundle)
                {
                    savedState = bundle.GetParcelable("baseState") as IParcelable;
                    _items = (bundle.GetParcelableArrayList("items") ?? new List<BottomNavigationItem>()).Cast<BottomNavigationItem>().ToList();
                    CurrentSelectedIndex = bundle.GetInt("selectedIndex");
                    // The restored badge array has as many slots as were saved.
                    // UpdateNotifications guards against a shorter array with its i <
                    // _notifications.Length check.
                    _notifications = (bundle.GetParcelableArrayList("badges") ?? new List<BottomNavigationNotification>()).Cast<BottomNavigationNotification>().ToArray();
                }
                else
                {
                    savedState = state;
                }
            }
            catch (Exception arg)
            {
                // A failure while unpacking is logged and swallowed. The lists are only replaced
                // when null, and the base restore still runs with whatever savedState was reached.
                Console.WriteLine(arg);
                BuildingBlockExceptionHandler.Instance.LogException(this, arg);
                this._notifications ??= new BottomNavigationNotification[5];
                this._items ??= new List<BottomNavigationItem>();
            }

            // The base class must receive its own nested state, not the Bundle.
            base.OnRestoreInstanceState(savedState);
            CreateItems();
        }

        /// <summary>
        /// Resource colors and sizes are loaded first, then any XML attributes override them. The
        /// bar height comes from a dimension resource and is also the distance HideBottomNavigation
        /// slides the bar.
        /// </summary>
        private void Init(IAttributeSet attrs)
        {
            _activeColor = Context.GetColorCompat(Resource.Color.bottomNavigationActive);
            _inactiveColor = Context.GetColorCompat(Resource.Color.bottomNavigationInactive);
            _disabledColor = Context.GetColorCompat(Resource.Color.bottomNavigationDisabled);

            _activeTextSize = Context.GetDimension(Resource.Dimension.bottomnavigation_text_size_active);
            _inactiveTextSize = Context.GetDimension(Resource.Dimension.bottomnavigation_text_size_inactive);
            // -1 turns auto-sizing off; CreateItems applies it only when both limits are positive
            // and the maximum is larger than the minimum.
            _maxTextSize = _minTextSize = -1;

            if (attrs != null)
            {
                var typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.BottomNavigationView, 0, 0);
                try
                {
                    // When the attribute is absent, the resource color read above is used as the
                    // default.
                    _activeColor = typedArray.GetColor(Resource.Styleable.BottomNavigationView_activeColor, (int)Context.GetColorCompat(Resource.Color.bottomNavigationActive));
                    _inactiveColor = typedArray.GetColor(Resource.Styleable.BottomNavigationView_inactiveColor, (int)Context.GetColorCompat(Resource.Color.bottomNavigationInactive));
                    _disabledColor = typedArray.GetColor(Resource.Styleable.BottomNavigationView_disabledColor, (int)Context.GetColorCompat(Resource.Color.bottomNavigationDisabled));

                    _activeTextSize = typedArray.GetDimension(Resource.Styleable.BottomNavigationView_activeTextSize, Context.GetDimension(Resource.Dimension.bottomnavigation_text_size_active));
                    _inactiveTextSize = typedArray.GetDimension(Resource.Styleable.BottomNavigationView_inactiveTextSize, Context.GetDimension(Resource.Dimension.bottomnavigation_text_size_inactive));
                    // The maximum is read from the active text size attribute and the minimum
                    // from the inactive text size attribute.
                    _maxTextSize = typedArray.GetDimension(Resource.Styleable.BottomNavigationView_activeTextSize, -1);
                    _minTextSize = typedArray.GetDimension(Resource.Styleable.BottomNavigationView_inactiveTextSize, -1);
                }
                finally
                {
                    // The typed array is recycled in finally, so it is released even if reading an
                    // attribute throws.
                    typedArray.Recycle();
                }
            }

            _notificationTextColor = Color.White;

            _bottomNavigationHeight = (int)Context.GetDimension(Resource.Dimension.bottomnavigation_height);
            SetBackgroundColor(Color.White);
            ViewCompat.SetElevation(this, Context.GetDimension(Resource.Dimension.bottomnavigation_elevation));
            // Fills the parent's width and uses the fixed bar height from the dimension resource.
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, _bottomNavigationHeight);
        }

        private void CreateItems(LinearLayout linearLayout)
        {
            var layoutInflater = Context.GetLayoutInflater();

            // Usable width is inside the horizontal padding. Before the first layout it is 0, and
            // then, as with an empty item list, nothing is built and badges are not refreshed.
            int width = Width - PaddingLeft - PaddingRight;
            if (width == 0 || _items.Count == 0) return;

            // Uses the active-tab top margin, which only the initially selected tab receives.
            var selectedMarginTop = (int)Context.GetDimension(Resource.Dimension.bottomnavigation_margin_top_active);

            for (var i = 0; i < _items.Count; i++)
            {
                bool isSelected = CurrentSelectedIndex == i;

                BottomNavigationItem item = _items[i];            

                View view = layoutInflater.Inflate(Resource.Layout.buildingblock_bottomnavigation_item, linearLayout, false);


                {
                    var container = view.FindViewById<FrameLayout>(Resource.Id.bottom_navigation_container);
                    var icon = view.FindViewById<ImageView>(Resource.Id.bottom_navigation_item_icon);
                    var text = view.FindViewById<TextView>(Resource.Id.bottom_navigation_item_title);
                    var notification = view.FindViewById<TextView>(Resource.Id.bottom_navigation_notification);
                    // Clears horizontal padding and keeps the layout's vertical padding.
                    container.SetPadding(0, container.PaddingTop, 0, container.PaddingBottom);

                    // The boxed position is read back by the click handler to know which tab was
                    // tapped.
                    view.Tag = i;
                    text.Text = TabLocalizer != null ? TabLocalizer.Localize(item.Title, i) : item.Title;

                    // Example: an active size of 42 px and an inactive size of 36 px give
                    // auto-sizing between 36 and 42 px in 1 px steps. With the default -1 limits
                    // neither condition holds, and only the fixed size below applies.
                    if (_maxTextSize > _minTextSize && _minTextSize > 0)
                    {
                        TextViewCompat.SetAutoSizeTextTypeUniformWithConfiguration(text,
                            (int)_minTextSize,
                            (int)_maxTextSize, 1, (int)ComplexUnitType.Px);
                    }

                    if (_titleTypeface != null) text.Typeface = _titleTypeface;
                    
                    // Pixel units, matching how the sizes were read in Init.
                    text.SetTextSize(Android.Util.ComplexUnitType.Px, isSelected ? _activeTextSize : _inactiveTextSize);
                    if (isSelected)
                    {
                        var layoutParams = view.LayoutParameters as MarginLayoutParams;
                        if (layoutParams != null)
                        {
                            layoutParams.SetMargins(layoutParams.LeftMargin, selectedMarginTop, layoutParams.RightMargin, layoutParams.BottomMargin);
                            view.RequestLayout();
                        }
                    }

                    // Enabled items get a click handler and selection-based colors. Disabled items
                    // get the disabled tint and no handler.
                    if (_itemsEnabledStates[i])
                    {
                        view.Click += (s, e) =>
                        {
                            UpdateItems((int)((View)s).Tag, true); 
                        };
                        
                        // An item with its own active icon swaps drawables. Otherwise its single
                        // icon is tinted with the active or inactive color.
                        if (item.ActiveIconResource != 0)
                        {
                            icon.SetImageDrawable(isSelected ? item.GetActiveDrawable(Context) : item.GetDrawable(Context));
                        }
                        else
                        {
                            icon.SetImageDrawable(ViewHelper.GetTintDrawable(item.GetDrawable(Context), isSelected ? _activeColor : _inactiveColor, true));
                        }

                        text.SetTextColor(isSelected ? _activeColor:_inactiveColor);

                        view.Enabled = true;
                    }
                    else
                    {                       
                        icon.SetImageDrawable(ViewHelper.GetTintDrawable(item.GetDrawable(Context), _disabledColor, true));
                        text.SetTextColor(_disabledColor);
                        view.Clickable = true;
                        view.Enabled = false;
                    }                    

                    // Zero width with weight 1 splits the space equally: a width of 1000 px with 4
                    // items gives each item 250 px.
                    linearLayout.AddView(view, new LinearLayout.LayoutParams(0, LayoutParams.MatchParent, 1f));
                    _itemViews.Add(view);
                }
            }

            // Badges are drawn only after the item views exist, because UpdateNotifications looks
            // labels up in _itemViews.
            UpdateNotifications(true, UpdateAllNotifications);
        }

        /// <summary>
        /// Tapping the current tab only notifies the listener with wasAlreadySelected true. For a
        /// new tab, the listener may veto by returning false. With useCallback false, the listener
        /// is skipped and the change always applies.
        /// </summary>
        private void UpdateItems(int itemIndex, bool useCallback)
        {
            if (CurrentSelectedIndex == itemIndex)
            {
                if (TabSelectedListener != null & useCallback) TabSelectedListener.OnTabSelected(itemIndex, true);
                return;
            }

            // A false return from the listener leaves the selection, views and badges unchanged.
            if (TabSelectedListener != null & useCallback && !TabSelectedListener.OnTabSelected(itemIndex, false)) return;

            // normalMarginTop holds the active-tab margin and selectedMarginTop the inactive one.
            // They are passed in the same from/to order as the colors and sizes below.
            var normalMarginTop = (int)Context.GetDimension(Resource.Dimension.bottomnavigation_margin_top_active);
            var selectedMarginTop = (int)Context.GetDimension(Resource.Dimension.bottomnavigation_margin_top_inactive);

            // Assumes _items and _notifications have at least as many slots as _itemViews, since
            // all three are indexed by the same position.
            for (var i = 0; i < _itemViews.Count; i++)
            {
                BottomNavigationNotification notification = _notifications[i];
                BottomNavigationItem item = _items[i];
                View view = _itemViews[i];

                // The tapped tab animates from inactive to active values over 150 ms. The branch
                // below animates the previous tab the opposite way, and every other tab is left
                // alone.
                if (i == itemIndex)
                {
                    var text = view.FindViewById<TextView>(Resource.Id.bottom_navigation_item_title);
                    var icon = view.FindViewById<ImageView>(Resource.Id.bottom_navigation_item_icon);
                    icon.UpdateTopMargin(selectedMarginTop, normalMarginTop, 150);
                    text.UpdateTextColor((int)_inactiveColor, (int)_activeColor, 150);
                    text.UpdateTextSize(_inactiveTextSize, _activeTextSize, 150);

                    if (item.ActiveIconResource != 0)
                    {
                        icon.SetImageDrawable(item.GetActiveDrawable(Context));
                    }
                    else
                    {
                        icon.UpdateDrawableColor(item.GetDrawable(Context), (int)_inactiveColor, (int)_activeColor, 150);
                    }

                    // A badge marked HideOnClick disappears once its tab is selected.
                    if (notification != null && notification.HideOnClick)
                    {
                        _notifications[i] = null;
                        UpdateNotifications(true, i);
                    }                   
                }

                else if (i == CurrentSelectedIndex)
                {                   

                    var text = view.FindViewById<TextView>(Resource.Id.bottom_navigation_item_title);
                    var icon = view.FindViewById<ImageView>(Resource.Id.bottom_navigation_item_icon);
                    icon.UpdateTopMargin(normalMarginTop, selectedMarginTop, 150);
                    text.UpdateTextColor((int)_activeColor, (int)_inactiveColor, 150);
                    text.UpdateTextSize(_activeTextSize, _inactiveTextSize, 150);

                    if (item.ActiveIconResource != 0)
                    {
                        icon.SetImageDrawable(item.GetDrawable(Context));
                    }
                    else
                    {
                        icon.UpdateDrawableColor(item.GetDrawable(Context), (int)_activeColor, (int)_inactiveColor, 150);
                    }
                }

                // The tab being left also loses a HideOnClick badge, not only the tab being
                // entered.
                if (i == itemIndex || i == CurrentSelectedIndex)
                {
                    if (notification != null && notification.HideOnClick)
                    {
                        _notifications[i] = null;
                        UpdateNotifications(true, i);
                    }
                }
            }
            // Updated only after the loop, so the loop can still identify the previous tab through
            // CurrentSelectedIndex.
            CurrentSelectedIndex = itemIndex;
        }

        /// <summary>
        /// With UpdateAllNotifications every label is refreshed; otherwise only the given position
        /// is. A null slot hides the label, and a badge shows it. updateStyle also reapplies
        /// colors, typeface and background.
        /// </summary>
        private void UpdateNotifications(bool updateStyle, int itemPosition)
        {
            for (var i = 0; i < _itemViews.Count; i++)
            {
                var notificationLabel = _itemViews[i].FindViewById<TextView>(Resource.Id.bottom_navigation_notification);

                // Positions past the end of the badge array, which a restored shorter array can
                // cause, are skipped.
                if (i < _notifications.Length)
                {
                    if (itemPosition == UpdateAllNotifications || itemPosition == i)
                    {
                        BottomNavigationNotification notification = _notifications[i];

                        if (notification == null)
                        {
                            notificationLabel.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            notificationLabel.SetVisible(250);
                            
                            // A text color of 0 (transparent) means the default color is used.
                            var notificationTextColor = notification.TextColor == 0 ? (int)_notificationTextColor : notification.TextColor;
                            var notificationBackgroundColor = notification.BackgroundColor == 0 ? (int)_notificationBackgroundColor : notification.BackgroundColor;

                            string currentText = notificationLabel.Text;
                            // True whenever the label's text differs from the badge text, not only
                            // on the first display. For example, a label showing "3" with a badge
                            // of "4" plays the animation.
                            bool firstAppearance = currentText != notification.Text;

                            // A custom typeface replaces the default bold style.
                            if (updateStyle)
                            {
                                notificationLabel.SetTextColor(notificationTextColor.ToColor());

                                if (_notificationTypeface == null)
                                {
                                    notificationLabel.SetTypeface(null, TypefaceStyle.Bold);
                                }                                      
                                else
                                {
                                    notificationLabel.Typeface = _notificationTypeface;
                                }
                                    
                                // A custom drawable takes precedence over the tint color. Each
                                // label gets its own instance from the shared constant state
                                // rather than sharing one Drawable.
                                if (_notificationBackgroundDrawable != null)
                                {
                                    notificationLabel.Background = _notificationBackgroundDrawable.GetConstantState().NewDrawable();
                                }
                                else if (notificationBackgroundColor != 0)
                                {
                                    // Without a custom drawable, the default badge shape is
                                    // tinted, and only when the resolved background color is
                                    // non-zero.
                                    var notificationDrawable = Context.GetDrawableCompat(Resource.Drawable.buildingblock_bottomnavigation_default_notification);
                                    notificationLabel.Background = ViewHelper.GetTintDrawable(notificationDrawable, notificationBackgroundColor.ToColor(), true);
                                }
                            }

                            // An empty badge clears existing label text and shrinks the label to
                            // nothing. If the label is already empty, nothing changes.
                            if (notification.IsEmpty() && notificationLabel.Text.Any())
                            {
                                notificationLabel.Text = string.Empty;
                                
                                if (firstAppearance)
                                {
                                    notificationLabel.Animate()
                                        .ScaleX(0)
                                        .ScaleY(0)
                                        .Alpha(0)
                                        .SetInterpolator(new AccelerateInterpolator())
                                        .SetDuration(_notificationAnimationDuration)
                                        .Start();
                                }
                            }
                            else if (!notification.IsEmpty())
                            {
                                notificationLabel.Text = notification.Text;

                                if (firstAppearance)
                                {
                                    // Starts from zero scale so that the new text grows into view.
                                    notificationLabel.ScaleX = 0;
                                    notificationLabel.ScaleY = 0;
                                    notificationLabel.Animate()
                                        .ScaleX(1)
                                        .ScaleY(1)
                                        .Alpha(1)
                                        .SetInterpolator(new AccelerateInterpolator())
                                        .SetDuration(_notificationAnimationDuration)
                                        .Start();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws once five items exist, and the list is left unchanged.
        /// </summary>
        public void AddItem(BottomNavigationItem item)
        {
            if (_items.Count + 1 > 5) throw new ArgumentException("Navigation bar cannot contain more then 5 items, try clearing existing items first before adding");
            _items.Add(item);
            CreateItems();
        }

        public void AddItems(List<BottomNavigationItem> items)
        {
            // Both counts are checked before anything is added: 3 existing plus 3 new makes 6 and
            // throws without adding any.
            if(items.Count > 5 || items.Count + _items.Count > 5) throw new ArgumentException("Navigation bar cannot contain more then 5 items, try clearing existing items first before adding");
            _items.AddRange(items);
            CreateItems();
        }
        // Returns the requested BottomNavigationItem.
        public BottomNavigationItem GetItem(int position)
        {
            // Valid positions run from 0 to Count - 1, so an empty bar throws for every position.
            if (position < 0 || position > _items.Count - 1)
            {
                throw new ArgumentException();
            }
            return _items[position];
        }
        public BottomNavigationItem GetItem(Type viewModelType)
        {
            // An item matches if either its live instance's type or its declared ViewModelType
            // equals the given type. The first match wins, and null means no match.
            var index = _items.FindIndex(x => x.ViewModelInstance?.GetType().IsEquivalentTo(viewModelType) == true || x.ViewModelType?.IsEquivalentTo(viewModelType) == true);
            if (index >= 0)
                return _items[index];
            return null;
        }

        public List<BottomNavigationItem> GetItems()
        {
            // Returns the live list, not a copy, so changes made through it bypass the five-item
            // check and do not rebuild the views.
            return _items;
        }

        // Clears all items from the Bottom Navigation Bar.
        public void RemoveAllItems()
        {
            _items.Clear();
            CreateItems();
        }

        public void Refresh()
        {
            CreateItems();
        }

        public int ItemsCount => _items.Count;

        /// <summary>
        /// Customize the Typeface of the title.
        /// </summary>
        public void SetTitleTypeface(Typeface typeface)
        {
            _titleTypeface = typeface;
            CreateItems();
        }
        
        public void SetNotificationTypeface(Typeface typeface)
        {
            _notificationTypeface = typeface;
            CreateItems();
        }

        // Allows the setting of the selected item after the widget has been setup.
        public void SetCurrentItem(int index, bool useCallback)
        {
            // An out-of-range index is only logged, and the selection stays as it was.
            if (index < 0 || index >= _items.Count)
            {
                Console.WriteLine($"Index:{index} is out of bounds total elements: {_items.Count}" );
                return;
            }
            UpdateItems(index, useCallback);
        }

        public void SetActiveColor(Color color)
        {
            // Only stores the color: existing views keep their colors until the next rebuild or
            // selection change reads it.
            _activeColor = color;
        }
        public void SetInactiveColor(Color color)
        {
            _inactiveColor = color;
        }

        public void SetCurrentItem(Type viewModelType, bool useCallback)
        {
            // FindIndex gives -1 when no item matches, which falls into the logged, ignored
            // branch.
            var index = GetItems()?.FindIndex(x => x.ViewModelInstance?.GetType().IsEquivalentTo(viewModelType) == true || x.ViewModelType?.IsEquivalentTo(viewModelType) == true) ?? -1;
            if (index < 0 || index >= _items.Count)
            {
                Console.WriteLine($"Index:{index} is out of bounds total elements: {_items.Count}");
                return;
            }
            UpdateItems(index, useCallback);
        }

        /// <summary>
        /// Allows for the hiding of the Bottom Navigation View.
        /// </summary>
        public void HideBottomNavigation(bool withAnimation = true)
        {
            // Slides the bar down by its own height using translation only, so layout space is not
            // released. A duration of 0 moves it at once.
            ViewCompat.Animate(this)
                .TranslationY(_bottomNavigationHeight)
                .SetInterpolator(new LinearOutSlowInInterpolator())
                .SetDuration(withAnimation ? 300 : 0)
                .Start();
        }

        /// <summary>
        /// Allows for the un-hiding of the Bottom Navigation View.
        /// </summary>        
        public void ShowBottomNavigation(bool withAnimation = true)
        {
            ViewCompat.Animate(this)
                .TranslationY(0)
                .SetInterpolator(new LinearOutSlowInInterpolator())
                .SetDuration(withAnimation ? 300 : 0)
                .Start();

        }

        /// <summary>
        /// Allows you to add or update a Badge to a Bottom Navigation Item. This is used to notify users of new
        /// content or that information is waiting for them.
        /// </summary>        
        public void SetNotification(BottomNavigationNotification notification, int index)
        {
            // Valid indexes run from 0 to Count - 1, checked against the item count rather than
            // the five badge slots.
            if (index < 0 || index > _items.Count - 1)
            {
                throw new System.IndexOutOfRangeException();
            }
            
            // Passing null clears the slot, and the refresh then hides that label.
            _notifications[index] = notification;
            UpdateNotifications(true, index);
        }

        /// <summary>
        /// Allows a default background drawable to be applied if a custom notification color is not defined.
        /// </summary>
        public void SetNotificationBackground(Drawable drawable)
        {
            // Restyles every badge at once, and the drawable overrides per-badge background
            // colors.
            _notificationBackgroundDrawable = drawable;
            UpdateNotifications(true, UpdateAllNotifications);
        }
    }
}
