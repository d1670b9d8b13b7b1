/*
 * Shows one last-message row. The timestamp, message text, their shared color, an arrow image and
 * a chat icon are bound one way from a LastMessageModel, and StringIdToColorConverter and
 * StringIdToDrawableConverter turn the model's values into colors and drawables. Tapping the row
 * runs the model's ClickCommand with the model itself as the parameter.
 */
using System;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class LastMessageDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public LastMessageDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context) 
        {
            var tvSentOn = itemView.FindViewById<TextView>(Resource.Id.tvSentOn);
            var tvLastMessage = itemView.FindViewById<TextView>(Resource.Id.tvLastMessage);
            // Removing the handler before adding it keeps one subscription of this method on
            // ItemView, so one tap runs the command once.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, LastMessageModel>();
                set.Bind(tvSentOn).For(x => x.Text).To(vm => vm.TimeStampLabel).OneWay();
                // Both text views bind their color to the same TextColor value, so the timestamp
                // and the message change color together.
                set.Bind(tvSentOn).For(x => x.BindTextColor()).To(vm => vm.TextColor).WithConversion<StringIdToColorConverter>();
                set.Bind(tvLastMessage).For(x => x.Text).To(vm => vm.Message).WithConversion<HtmlTextConverter>().OneWay();
                set.Bind(tvLastMessage).For(x => x.BindTextColor()).To(vm => vm.TextColor).WithConversion<StringIdToColorConverter>();
                // The arrow and icon views are looked up inside the lambda, when the binding runs,
                // not in the constructor like the two text views.
                set.Bind(itemView.FindViewById<ImageView>(Resource.Id.ivArrow)).For(x => x.Drawable).To(vm => vm.ChevronImage).WithConversion<StringIdToDrawableConverter>();
                set.Bind(itemView.FindViewById<ImageView>(Resource.Id.ivIcon)).For(x => x.Drawable).To(vm => vm.ChatIcon).WithConversion<StringIdToDrawableConverter>();
                set.Apply();
            });
        }

        void ItemView_Click(object sender, EventArgs e)
        {
            // The data context is read at click time, so a recycled holder acts on the model it
            // currently shows. A context that is not a LastMessageModel, a null command, or
            // CanExecute returning false makes the tap do nothing.
            var item = DataContext as LastMessageModel;
            if (item != null && item.ClickCommand != null && item.ClickCommand.CanExecute(item))
            {
                item.ClickCommand.Execute(item);
            }
        }
    }
}
