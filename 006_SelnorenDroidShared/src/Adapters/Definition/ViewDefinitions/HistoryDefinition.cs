/*
 * Displays a HistoryModel in a list row. The constructor looks up the row's image, name, three
 * detail texts and accessory image, and hooks the row's click. It then uses DelayBind to wait for
 * a data context before binding those views to the model's properties. A tap runs the model's
 * ClickCommand, passing the model itself.
 */
using Android.Views;
using System;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Converters;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Color;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Adapters.Definition.ViewDefinitions
{
    public class HistoryDefinition : DefinitionBaseAdapter.ViewHolder
    {
        public HistoryDefinition(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var image = itemView.FindViewById<ImageView>(Resource.Id.ServiceImage);
            var name = itemView.FindViewById<TextView>(Resource.Id.Name);
            var firstDetail = itemView.FindViewById<TextView>(Resource.Id.FirstDetail);
            var secondDetail = itemView.FindViewById<TextView>(Resource.Id.SecondDetail);
            var thirdDetail = itemView.FindViewById<TextView>(Resource.Id.ThirdDetail);
            var accessory = itemView.FindViewById<ImageView>(Resource.Id.Accessory);
            // Removing the handler before adding it leaves exactly one subscription on ItemView if
            // this code runs again, so one tap cannot run the command twice.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;

            // DelayBind runs this block once a data context is set, rather than building the
            // bindings now.
            this.DelayBind(() =>
            {
                // The source type is HistoryModel. The property paths below are resolved against
                // whatever object the adapter sets as this holder's DataContext.
                var set = this.CreateBindingSet<DefinitionBaseAdapter.ViewHolder, HistoryModel>();

                set.Bind(image)
                    .For(x => x.Drawable)
                    .To(vm => vm.Image)
                    .WithConversion<StringIdToDrawableConverter>();
                
                set.Bind(name)
                    .For(x => x.Text)
                    .To(vm => vm.Name)
                    .OneWay();

                set.Bind(firstDetail)
                    .For(x => x.Text)
                    .To(vm => vm.FirstDetail)
                    .OneWay();

                // Each detail text view gets two bindings on different targets, its text and its
                // text color. The model's color value is converted to a native Android color here.
                set.Bind(firstDetail)
                    .For(x => x.BindTextColor())
                    .To(vm => vm.FirstDetailColor)
                    .WithConversion<MvxNativeColorValueConverter>();

                set.Bind(secondDetail)
                    .For(x => x.Text)
                    .To(vm => vm.SecondDetail)
                    .OneWay();

                set.Bind(secondDetail)
                    .For(x => x.BindTextColor())
                    .To(vm => vm.SecondDetailColor)
                    .WithConversion<MvxNativeColorValueConverter>();

                set.Bind(thirdDetail)
                    .For(x => x.Text)
                    .To(vm => vm.ThirdDetail)
                    .OneWay();

                set.Bind(thirdDetail)
                    .For(x => x.BindTextColor())
                    .To(vm => vm.ThirdDetailColor)
                    .WithConversion<MvxNativeColorValueConverter>();

                // Accessory feeds two targets, each through its own converter. One model value
                // therefore sets both the image and whether the view is visible.
                set.Bind(accessory)
                    .For(x => x.Drawable)
                    .To(vm => vm.Accessory)
                    .WithConversion<AccessoryToDrawableConverter>();

                set.Bind(accessory)
                    .For(x => x.Visibility)
                    .To(vm => vm.Accessory)
                    .WithConversion<AccessoryVisibilityConverter>();

                // None of the bindings above update the views until Apply is called.
                set.Apply();
            });
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            // A click does nothing if the DataContext is not a HistoryModel or has no command. The
            // same model instance is passed to both CanExecute and Execute.
            if (DataContext is HistoryModel model && model.ClickCommand != null)
            {
                if (model.ClickCommand.CanExecute(model))
                {
                    model.ClickCommand.Execute(model);
                }
            }
        }
    }
}
