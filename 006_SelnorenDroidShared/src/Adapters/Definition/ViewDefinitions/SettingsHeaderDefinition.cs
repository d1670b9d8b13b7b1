/*
 * Shows a section title in a settings list header row. The label is found once, then bound one way
 * to the Section's Title when DelayBind runs with a data context.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
	public class SettingsHeaderDefinition : DefinitionBaseAdapter.ViewHolder
	{
		public SettingsHeaderDefinition(global::Android.Views.View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			var label = itemView.FindViewById<TextView>(Resource.Id.Label);

			this.DelayBind(delegate
			{
				var set = this.CreateBindingSet<SettingsHeaderDefinition, Section>();
				set.Bind(label).For(x => x.Text).To(vm => vm.Title).OneWay();
				set.Apply();
			});

		}
	}
}
