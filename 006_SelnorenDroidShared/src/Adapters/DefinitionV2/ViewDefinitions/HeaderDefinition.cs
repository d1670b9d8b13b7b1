/*
 * Binds a list header row's label text to the Title of its Section data context through an
 * MvvmCross binding set.
 */
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
	public class HeaderDefinition : DefinitionViewHolder
	{
		public HeaderDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context)
			: base(resourceId, parent, context)
		{
			// DelayBind defers building the bindings until the holder has a data context, so they
			// attach to the Section it is showing.
			this.DelayBind(() =>
			{
				var set = this.CreateBindingSet<HeaderDefinition, Section>();

				set.Bind(ItemView.FindViewById<TextView>(Resource.Id.Label))
					.For(x => x.Text)
					.To(vm => vm.Title);

				set.Apply();
			});
		}
	}
}
