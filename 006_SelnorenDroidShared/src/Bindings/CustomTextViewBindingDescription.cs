/*
 * Supplies custom MvvmCross target bindings for Android views. One binding drives a Chip that
 * shows a filter-type option and runs its command on tap. The other sets a TextView's text size
 * from a bound integer. The extension methods return the target property names, so binding code
 * can name them without string literals. The chip binding subscribes to Click in its constructor,
 * keeps the latest model and command from SetValue, and releases the subscription in Dispose.
 */
using Android.Widget;

using Google.Android.Material.Chip;

using Microsoft.Extensions.Logging;

using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

using Selnoren.Core.Models;
using System;

using MvvmCross.Platforms.Android.WeakSubscription;

using System.Windows.Input;

using Serilog;

using Xamarin.Spanny;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Bindings
{
    public static class CustomBindingExtensions
    {
        /// <summary>
        /// The view argument is not read; it only lets the name be reached from a TextView
        /// instance.
        /// </summary>
        public static string BindTextSize(this TextView view)
        {
            return "TextSize";
        }

        public static string BindFilterType(this Chip view)
        {
            return "FilterType";
        }
    }

    public class FilterTypeButtonBinding : MvxTargetBinding
    {
        private IDisposable _clickSubscription;
        private ICommand _command;
        private object _model;
        protected Chip Chip => Target as Chip;

        public FilterTypeButtonBinding(Chip view)
            : base(view)
        {
            // The subscription token is kept so Dispose can detach the click handler.
            _clickSubscription = view.WeakSubscribe(nameof(view.Click), ViewOnClick);
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;
        public override Type TargetType => typeof(Chip);

        public override void SetValue(object value)
        {
            if (Chip == null)
            {
                return;
            }

            // Stored before the null check so the command receives the most recently bound value.
            _model = value;

            if (value == null)
            {
                // Gone hides the chip and also removes its space from the layout.
                Chip.Visibility = Android.Views.ViewStates.Gone;

                return;
            }

            // Any other value type is stored but leaves the chip's text, check state and
            // visibility unchanged.
            if (value is FilterTypeButtonModel model)
            {
                Chip.Text = model.Title;
                Chip.Checked = model.IsSelected;
                _command = model.ClickCommand;
                Chip.Visibility = Android.Views.ViewStates.Visible;
            }
        }

        private void ViewOnClick(object sender, EventArgs args)
        {
            try
            {
                if (_command is null)
                    return;

                // The chip is checked first, so it shows as selected before the command runs with
                // the stored model.
                Chip.Checked = true;
                _command.Execute(_model);
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _clickSubscription?.Dispose();
                _clickSubscription = null;
            }
            base.Dispose(isDisposing);
        }
    }

    public class TextViewTextSizeBindings : MvxTargetBinding
    {
        protected TextView TextView => Target as TextView;


        public TextViewTextSizeBindings(TextView imageView)
            : base(imageView)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;
        public override Type TargetType => typeof(TextView);

        public override void SetValue(object value)
        {
            if (TextView == null)
            {
                return;
            }

            if (value == null)
            {
                return;
            }

            // The value must be a boxed int; for example, 14 becomes 14.0f scaled pixels.
            TextView.SetTextSize(Android.Util.ComplexUnitType.Sp, ((int)value) * 1.0f);
        }
    }
}
