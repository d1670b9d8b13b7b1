/*
 * Shows a section title in a connector list header row. The label is found once, then bound one
 * way to the Section's Title after the holder receives its data context.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
	public class ConnectorHeaderDefinition : DefinitionBaseAdapter.ViewHolder
	{
		public ConnectorHeaderDefinition(global::Android.Views.View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			var name = itemView.FindViewById<TextView>(Resource.Id.Label);

			// The header has no click handling, so only the title is bound.
			this.DelayBind(delegate
			{
				var set = this.CreateBindingSet<ConnectorHeaderDefinition, Section>();
				set.Bind(name).For(x => x.Text).To(vm => vm.Title).OneWay();
				set.Apply();
			});
		}
	}
}
