/*
 * Binds an incoming chat message row to an ApiMessageObjectModel, showing the sender, message and
 * time, each with its own text size from the model. The three TextViews are looked up once in the
 * constructor and reused by the bindings. DelayBind applies those bindings once the binding
 * context is ready.
 */
using Android.Util;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Bindings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class ChatIncomingDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public ChatIncomingDefinition(Android.Views.View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var tvName = itemView.FindViewById<TextView>(Resource.Id.tvName);
            var tvMessage = itemView.FindViewById<TextView>(Resource.Id.tvMessage);
            var tvTime = itemView.FindViewById<TextView>(Resource.Id.tvTime);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<ChatIncomingDefinition, ApiMessageObjectModel>();

                set.Bind(tvName).For((x) => x.Text).To((vm) => vm.Sender).OneWay();
                // The size is boxed to object for the BindTextSize target. Every binding here is
                // OneWay, so changes in the view never reach the model.
                set.Bind(tvName).For((x) => x.BindTextSize()).To((vm) => (object)vm.NameTextSize).OneWay();

                // Only the message content passes through HtmlTextConverter; the sender and time
                // are shown as given.
                set.Bind(tvMessage).For((x) => x.Text).To((vm) => vm.ContentMessage).WithConversion<Converters.HtmlTextConverter>().OneWay();
                set.Bind(tvMessage).For((x) => x.BindTextSize()).To((vm) => (object)vm.MessageTextSize).OneWay();

                set.Bind(tvTime).For((x) => x.Text).To((vm) => vm.Time).OneWay();
                set.Bind(tvTime).For((x) => x.BindTextSize()).To((vm) => (object)vm.DateTextSize).OneWay();
                set.Apply();
            });
        }
    }
}
