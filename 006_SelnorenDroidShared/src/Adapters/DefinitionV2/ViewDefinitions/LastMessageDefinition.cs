/*
 * Shows a last-message list row by binding two text views and two images to a LastMessageModel
 * with MvvmCross, and passes taps on the row to the model's ClickCommand. The views are looked up
 * once in the constructor, and the bindings are deferred with DelayBind until a data context
 * exists. The click handler reads DataContext only when a tap happens, so it acts on whichever
 * model the holder shows at that time.
 */
using System;
using Android.Views;
using Android.Widget;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Plugin.Color.Platforms.Android.Binding;
using MvvmCross.Binding.BindingContext;
using Selnoren.Droid.Shared.Converters;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class LastMessageDefinition : DefinitionViewHolder
    {
        public LastMessageDefinition(int resourceId, ViewGroup parent, IMvxAndroidBindingContext context)
            : base(resourceId, parent, context)
        {
            var tvSentOn = ItemView.FindViewById<TextView>(Resource.Id.tvSentOn);
            var tvLastMessage = ItemView.FindViewById<TextView>(Resource.Id.tvLastMessage);

            // Removing the handler before adding it keeps at most one subscription, so one tap
            // runs the command once.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;

            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<LastMessageDefinition, LastMessageModel>();

                set.Bind(tvSentOn)
                .For(x => x.Text)
                .To(vm => vm.TimeStampLabel)
                .OneWay();

                // The time stamp and the message both take the model's TextColor through
                // StringIdToColorConverter, so their colors change together.
                set.Bind(tvSentOn)
                .For(x => x.BindTextColor()).To(vm => vm.TextColor)
                .WithConversion<StringIdToColorConverter>();

                // OneWay sends model changes to the view only, and the message goes through
                // HtmlTextConverter before it is shown.
                set.Bind(tvLastMessage)
                .For(x => x.Text)
                .To(vm => vm.Message)
                .WithConversion<HtmlTextConverter>()
                .OneWay();

                set.Bind(tvLastMessage)
                .For(x => x.BindTextColor()).To(vm => vm.TextColor)
                .WithConversion<StringIdToColorConverter>();

                set.Bind(ItemView.FindViewById<ImageView>(Resource.Id.ivArrow))
                .For(x => x.Drawable)
                .To(vm => vm.ChevronImage)
                .WithConversion<StringIdToDrawableConverter>();

                set.Bind(ItemView.FindViewById<ImageView>(Resource.Id.ivIcon))
                .For(x => x.Drawable)
                .To(vm => vm.ChatIcon)
                .WithConversion<StringIdToDrawableConverter>();

                set.Apply();
            });
        }

        private void ItemView_Click(object sender, EventArgs e)
        {
            // A data context that is not a LastMessageModel, a null command or a false CanExecute
            // each makes the tap do nothing; the model itself is passed as the command parameter.
            if (DataContext is LastMessageModel viewmodel)
                if (viewmodel.ClickCommand is not null)
                    if (viewmodel.ClickCommand.CanExecute(viewmodel))
                        viewmodel.ClickCommand.Execute(viewmodel);
        }
    }
}
