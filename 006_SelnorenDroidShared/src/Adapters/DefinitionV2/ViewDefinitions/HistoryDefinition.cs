/*
 * Binds one row of a recycler list to a HistoryModel. The constructor finds the row's image, name,
 * three detail text views and accessory image, then defers the bindings until a data context
 * exists. Texts bind one-way, detail colors pass through the native color converter, and the
 * single Accessory property drives both the accessory drawable and its visibility. A tap on the
 * row runs the model's ClickCommand with the model as its parameter.
 */
using Android.Widget;
using Android.Views;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using System;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class HistoryDefinition : DefinitionViewHolder
    {
       
        public HistoryDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(resourceId, parent, context)
        {

            var image = ItemView.FindViewById<ImageView>(Resource.Id.ServiceImage);
            var name = ItemView.FindViewById<TextView>(Resource.Id.Name);
            var firstDetail = ItemView.FindViewById<TextView>(Resource.Id.FirstDetail);
            var secondDetail = ItemView.FindViewById<TextView>(Resource.Id.SecondDetail);
            var thirdDetail = ItemView.FindViewById<TextView>(Resource.Id.ThirdDetail);
            var accessory = ItemView.FindViewById<ImageView>(Resource.Id.Accessory);

            // Removing the handler before adding it leaves exactly one subscription, so one tap
            // cannot run the command twice.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;

            // DelayBind defers this setup until the holder has a data context, so the binding set
            // targets the row's model rather than an empty context.
            this.DelayBind(() =>
            {
                // Creates a fluent binding description for the binding target
                var fluentBindingDescriptionSet =
                    this.CreateBindingSet<DefinitionViewHolder, HistoryModel>();
                
                fluentBindingDescriptionSet.Bind(image).For(x => x.Drawable).To(vm => vm.Image).WithConversion<StringIdToDrawableConverter>();
                fluentBindingDescriptionSet.Bind(name).For(x => x.Text).To(vm => vm.Name).OneWay();
                fluentBindingDescriptionSet.Bind(firstDetail).For(x => x.Text).To(vm => vm.FirstDetail).OneWay();
                // Each detail has two bindings on one view: its text, and its color converted to a
                // native Android color.
                fluentBindingDescriptionSet.Bind(firstDetail).For(x => x.BindTextColor()).To(vm => vm.FirstDetailColor).WithConversion<MvxNativeColorValueConverter>();
                fluentBindingDescriptionSet.Bind(secondDetail).For(x => x.Text).To(vm => vm.SecondDetail).OneWay();
                fluentBindingDescriptionSet.Bind(secondDetail).For(x => x.BindTextColor()).To(vm => vm.SecondDetailColor).WithConversion<MvxNativeColorValueConverter>();
                fluentBindingDescriptionSet.Bind(thirdDetail).For(x => x.Text).To(vm => vm.ThirdDetail).OneWay();
                fluentBindingDescriptionSet.Bind(thirdDetail).For(x => x.BindTextColor()).To(vm => vm.ThirdDetailColor).WithConversion<MvxNativeColorValueConverter>();
                fluentBindingDescriptionSet.Bind(accessory).For(x => x.Drawable).To(vm => vm.Accessory).WithConversion<AccessoryToDrawableConverter>();
                // Both accessory bindings read the same property: one converter picks the image,
                // the other decides whether it is shown.
                fluentBindingDescriptionSet.Bind(accessory).For(x => x.Visibility).To(vm => vm.Accessory).WithConversion<AccessoryVisibilityConverter>();
                
                // None of the descriptions above take effect until Apply is called.
                fluentBindingDescriptionSet.Apply();

            });
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            // If the context is null or not a HistoryModel, the cast yields null and the tap does
            // nothing; CanExecute is checked with the same model that Execute receives.
            var history = DataContext as HistoryModel;
            if (history != null &&
                history.ClickCommand != null &&
                history.ClickCommand.CanExecute(history))
            {
                history.ClickCommand.Execute(history);
            }
        }
    }
}
