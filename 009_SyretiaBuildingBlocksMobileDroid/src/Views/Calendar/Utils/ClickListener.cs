/*
 * Adapts a .NET Action to Android's click listener; extending Java.Lang.Object lets it implement
 * the Java interface, and a null action makes clicks do nothing.
 */
using System;
using Android.Views;
using Java.Lang;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Utils
{
    public class ClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Action _action;

        public ClickListener(Action action)
        {
            _action = action;
        }

        public void OnClick(View v)
        {
            _action?.Invoke();
        }
    }
}
