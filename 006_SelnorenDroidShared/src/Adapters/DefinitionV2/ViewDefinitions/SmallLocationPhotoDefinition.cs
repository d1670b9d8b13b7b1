/*
 * Shows a small photo thumbnail for a PhotoModel and turns a tap on the whole row into that
 * model's SelectedCommand. The Thumbnail is bound to the image view's Base64 property. The click
 * handler reads the current DataContext when the tap happens, so a recycled holder acts on the
 * model it is showing at that moment.
 */
using Android.Views;
using Selnoren.Core.Models;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using System;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions;

public class SmallLocationPhotoDefinition : DefinitionViewHolder
{
    public SmallLocationPhotoDefinition(int viewResourceId, ViewGroup parent, IMvxAndroidBindingContext context) :
        base(viewResourceId, parent, context)
    {
        // Removing the handler before adding it keeps exactly one subscription, so one tap never
        // runs the command twice.
        ItemView.Click -= ItemView_Click;
        ItemView.Click += ItemView_Click;

        this.DelayBind(() =>
        {
            var set = this.CreateBindingSet<DefinitionViewHolder, PhotoModel>();
            // Thumbnail goes to the Base64 property, so the image is taken from encoded data and
            // not from a URL.
            set.Bind(ItemView.FindViewById<Syretia.BuildingBlocks.Mobile.Droid.Views.ImageViews.UrlImageView>(Resource.Id.uivPhoto)).For(x => x.Base64).To(vm => vm.Thumbnail);
            set.Apply();
        });
    }

    private void ItemView_Click(object sender, EventArgs e)
    {
        // A tap is ignored unless the data context is a PhotoModel with a command, and that
        // command's CanExecute accepts the model. The model itself is passed as the command
        // parameter.
        if (DataContext is PhotoModel photoModel && photoModel.SelectedCommand != null &&
                    photoModel.SelectedCommand.CanExecute(photoModel))
        {
            photoModel.SelectedCommand.Execute(photoModel);
        }
    }
}
