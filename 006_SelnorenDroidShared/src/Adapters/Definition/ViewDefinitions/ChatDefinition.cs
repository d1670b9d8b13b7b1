/*
 * Binds a chat list row to a ChatObjectModel, showing message and time text in one colour and two
 * images chosen by string ids, and passes taps on the whole row to the model's command. The
 * bindings are declared inside DelayBind so they apply once the holder's binding context is ready.
 * The click handler is attached at once and reads the current DataContext at tap time.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class ChatDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public ChatDefinition(Android.Views.View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var img = itemView.FindViewById<ImageView>(Resource.Id.Accessory);

            // Removing the handler before adding it keeps at most one ItemView_Click subscription
            // on this view.
            this.ItemView.Click -= ItemView_Click;
            this.ItemView.Click += ItemView_Click;

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<ChatDefinition, ChatObjectModel>();

                set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvMessage)).For((x) => x.Text).To((vm) => vm.Message).WithConversion(new HtmlTextConverter()).OneWay();
                // The message and time both bind TextColor, so one colour id from the model tints
                // both lines.
                set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvMessage)).For((x) => x.BindTextColor()).To((vm) => vm.TextColor).WithConversion<StringIdToColorConverter>();

                set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvTime)).For((x) => x.Text).To((vm) => vm.TimeStampLabel).OneWay();
                set.Bind(itemView.FindViewById<TextView>(Resource.Id.tvTime)).For((x) => x.BindTextColor()).To((vm) => vm.TextColor).WithConversion<StringIdToColorConverter>();

                // Both images take string ids, which StringIdToDrawableConverter turns into
                // drawables.
                set.Bind(itemView.FindViewById<ImageView>(Resource.Id.ServiceImage)).For((x) => x.Drawable).To((vm) => vm.ImageService).WithConversion<StringIdToDrawableConverter>();
                set.Bind(itemView.FindViewById<ImageView>(Resource.Id.Accessory)).For((prop) => prop.Drawable).To((vm) => vm.ImageHasRead).WithConversion<StringIdToDrawableConverter>();
                set.Apply();
            });
        }

        void ItemView_Click(object sender, EventArgs e)
        {
            // The cast gives null when no model is bound or the row holds another model type, and
            // the tap is then ignored.
            var item = DataContext as ChatObjectModel;

            if (item != null)
                if (item.ClickCommand != null && item.ClickCommand.CanExecute(item))
                        item.ClickCommand.Execute(item);
        }
    }
}
