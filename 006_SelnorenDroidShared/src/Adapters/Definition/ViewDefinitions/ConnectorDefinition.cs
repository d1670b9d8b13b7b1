/*
 * Displays one connector row in a list by binding its child views to a ConnectorModel, and turns
 * taps on the row into that model's click command. The constructor finds each child view once and
 * hooks the click handler. It then uses DelayBind, so the binding set is built only after the
 * holder gets a data context. Several properties pass through converters to become drawables,
 * colours or visibility.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
	public class ConnectorDefinition : DefinitionBaseAdapter.ViewHolder
	{
		public ConnectorDefinition(global::Android.Views.View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			var firstLine = itemView.FindViewById(Resource.Id.OccupiedLine);
			var image = ItemView.FindViewById<ImageView>(Resource.Id.ServiceImage);
			var name = ItemView.FindViewById<TextView>(Resource.Id.Name);
			var status = ItemView.FindViewById<TextView>(Resource.Id.Status);
			var runtime = ItemView.FindViewById<TextView>(Resource.Id.Runtime);
			var accessory = ItemView.FindViewById<ImageView>(Resource.Id.Accessory);
			// Removing the handler before adding it leaves exactly one subscription on the row.
			ItemView.Click -= ItemView_Click;
			ItemView.Click += ItemView_Click;

			this.DelayBind(delegate
			{
				var set = this.CreateBindingSet<ConnectorDefinition, ConnectorModel>();
				set.Bind(name).For(x => x.Text).To(vm => vm.Name).OneWay();
				// IsOccupied shows or hides the occupied line through the visibility converter.
				set.Bind(firstLine).For(x => x.Visibility).To(vm => vm.IsOccupied).WithConversion<MvxVisibilityValueConverter>();
				set.Bind(image).For(x => x.Drawable).To(vm => vm.Image).WithConversion<StringIdToDrawableConverter>();
				set.Bind(status).For(x => x.Text).To(vm => vm.Status).OneWay();
				set.Bind(status).For(x => x.BindTextColor()).To(vm => vm.StatusColor).WithConversion<MvvmCross.Plugin.Color.MvxNativeColorValueConverter>();
				set.Bind(runtime).For(x => x.Text).To(vm => vm.Runtime);
				set.Bind(runtime).For(x => x.Visibility).To(vm => vm.ShouldShowRuntime).WithConversion<MvxVisibilityValueConverter>();
				set.Bind(accessory).For(x => x.Drawable).To(vm => vm.Accessory).WithConversion<AccessoryToDrawableConverter>();
				// Accessory drives two properties: the drawable, and, through a separate
				// converter, whether the icon shows at all.
				set.Bind(accessory).For(x => x.Visibility).To(vm => vm.Accessory).WithConversion<AccessoryVisibilityConverter>();
				set.Apply();
			});
		}

		private void ItemView_Click(object sender, System.EventArgs e)
		{
			// The command runs only when the row's context is a ConnectorModel with a non-null
			// command whose CanExecute allows it. The model itself is passed as the parameter.
			if (DataContext is ConnectorModel model && model.ClickCommand is not null && model.ClickCommand.CanExecute(model))
				model.ClickCommand.Execute(model);
		}
	}
}
