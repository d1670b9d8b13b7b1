/*
 * Binds an outgoing chat row's message and time text views, and their text sizes, to an
 * ApiMessageObjectModel through one-way MvvmCross bindings. The views are looked up once in the
 * constructor, and the binding set is built later, when the holder receives its data context.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Bindings;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class ChatOutgoingDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public ChatOutgoingDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // Both views are found once here and captured by the delayed lambda, so the binding
            // set reuses them instead of searching the layout again.
            var tvMessage = itemView.FindViewById<TextView>(Resource.Id.tvMessage);
            var tvTime = itemView.FindViewById<TextView>(Resource.Id.tvTime);
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, ApiMessageObjectModel>();
                // ContentMessage passes through HtmlTextConverter, so markup in the message is
                // turned into formatted text rather than shown raw.
                set.Bind(tvMessage).For(x => x.Text).To(vm => vm.ContentMessage).WithConversion<HtmlTextConverter>().OneWay();
                set.Bind(tvMessage).For(x => x.BindTextSize()).To(vm => vm.MessageTextSize).OneWay();
                set.Bind(tvTime).For(x => x.Text).To(vm => vm.Time).OneWay();
                set.Bind(tvTime).For(x => x.BindTextSize()).To(vm => vm.DateTextSize).OneWay();
                set.Apply();
            });
        }
    }
}
