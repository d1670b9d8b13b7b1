/*
 * Holder for a chat date row bound to a Section. The title becomes the text, and Section.Data
 * drives the text size through the custom BindTextSize binding. The bindings are applied once a
 * DataContext arrives.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using Selnoren.Droid.Shared.Bindings;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class ChatDateDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public ChatDateDefinition(View itemView, IMvxAndroidBindingContext context)
            : base(itemView, context)
        {
            var tvDate = itemView.FindViewById<TextView>(Resource.Id.tvDate);

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<ChatDateDefinition, Section>();
                set.Bind(tvDate).For(x => x.Text).To(vm => vm.Title);
                // OneWay means changes flow only from Section.Data to the view, never back into
                // the model.
                set.Bind(tvDate).For(x => x.BindTextSize()).OneWay().To(vm => vm.Data);
                set.Apply();
            });
        }
    }
}
