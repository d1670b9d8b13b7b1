/*
 * LiveData that reports whether the soft keyboard is open by watching global layouts of the
 * activity's content view. Every observer add or remove calls ObserversUpdated, which registers
 * this object as a layout listener while observers exist and unregisters it once none are left. On
 * each layout, the height the content view has lost relative to the root view decides between Open
 * and Closed, and a value is published only when the status changes.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using AndroidX.Lifecycle;

namespace Syretia.BuildingBlocks.Mobile.Droid.Keyboard
{
    public class KeyboardTrigger : LiveData, Android.Views.ViewTreeObserver.IOnGlobalLayoutListener
    {
        public enum StatusEnum { Open = 0, Closed = 1, SHOW = Open, InitialKeyboardStatus = -1 };

        /// <summary>
        /// Wraps the status in a Java.Lang.Object so it can be stored as the LiveData value.
        /// </summary>
        public class KeyboardTriggerValue : Java.Lang.Object
        {
            public StatusEnum Status { get; set; }
        }

        private View _contentView;

        public KeyboardTrigger(Activity activity)
        {
            // Uses the activity's android.R.id.content view, whose height is compared to the root
            // view's on every layout.
            _contentView = activity.FindViewById(Android.Resource.Id.Content);
        }

        public override void Observe(ILifecycleOwner owner, IObserver observer)
        {
            base.Observe(owner, observer);
            ObserversUpdated();
        }

        public override void ObserveForever(IObserver observer)
        {
            base.ObserveForever(observer);
            ObserversUpdated();
        }

        public override void RemoveObserver(IObserver observer)
        {
            base.RemoveObserver(observer);
            ObserversUpdated();
        }

        public override void RemoveObservers(ILifecycleOwner owner)
        {
            base.RemoveObservers(owner);
            ObserversUpdated();
        }

        private void ObserversUpdated()
        {
            if (HasObservers)
            {
                _contentView.ViewTreeObserver?.AddOnGlobalLayoutListener(this);
            }
            else
            {
                _contentView.ViewTreeObserver?.RemoveOnGlobalLayoutListener(this);
            }
        }

        private void SetValue(StatusEnum status)
        {
            // Returns early when the status equals the current one, so observers are notified only
            // of changes.
            if (Value is KeyboardTriggerValue keyboardTriggerValue && keyboardTriggerValue.Status == status)
            {
                return;
            }
            // Calls the LiveData overload that takes an object, which must run on the main thread,
            // as layout callbacks do.
            SetValue(new KeyboardTriggerValue { Status = status });
        }

        public void OnGlobalLayout()
        {
            var curViewFrame = new Rect();
            _contentView.GetWindowVisibleDisplayFrame(curViewFrame);

            if (_contentView.RootView == null)
            {
                return;
            }

            // Example: a root of 2000 px and content of 1200 px give a difference of 800, which is
            // above 15% of 2000 (300), so the status is Open; content of 1900 px gives 100, so
            // Closed.
            int heightDiff = _contentView.RootView.Height - _contentView.Height;

            if (heightDiff > _contentView.RootView.Height * 0.15)
            {
                // if more than 15% of the screen, it's probably a keyboard...
                SetValue(StatusEnum.Open);
            }
            else
            {
                SetValue(StatusEnum.Closed);
            }
        }
    }
}
