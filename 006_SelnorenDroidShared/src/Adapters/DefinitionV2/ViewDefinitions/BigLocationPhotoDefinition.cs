/*
 * Holder for a large location photo. It binds the image's Base64 content to the photo's thumbnail.
 * A tap anywhere on the row runs the photo's selection command, with the photo as the argument.
 */
using Android.Views;
using Selnoren.Core.Models.List.Rows;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.Adapters.DefinitionMvx;
using MvvmCross;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Selnoren.Core.ViewModels.Main.Location;
using System;
using Selnoren.Core.Models;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Views.ImageViews;

namespace Selnoren.Droid.Shared.Adapters.DefinitionV2.ViewDefinitions
{
    public class BigLocationPhotoDefinition : DefinitionViewHolder
    {
        public BigLocationPhotoDefinition(int viewResourceId, ViewGroup parent, IMvxAndroidBindingContext context) : base(viewResourceId, parent, context)
        {
            // Removing the handler before adding it keeps exactly one handler attached.
            ItemView.Click -= ItemView_Click;
            ItemView.Click += ItemView_Click;

            this.DelayBind(() =>
            {
               
                var set = this.CreateBindingSet<DefinitionViewHolder, PhotoModel>();
                set.Bind(ItemView.FindViewById<UrlImageView>(Resource.Id.uivPhoto)).For(x => x.Base64).To(vm => vm.Thumbnail);
                set.Apply();


            });
        }

        /// <summary>
        /// The data context is read at tap time, so a recycled holder acts on the photo it now
        /// shows. The tap has no effect if the context is not a PhotoModel, if there is no command,
        /// or if CanExecute refuses.
        /// </summary>
        private void ItemView_Click(object sender, EventArgs e)
        {
            var imge = DataContext as PhotoModel;
            if (imge is not null)
            {
                if(imge.SelectedCommand is not null)
                {
                    if (imge.SelectedCommand.CanExecute(imge))
                    {
                        imge.SelectedCommand.Execute(imge);
                    }
                }        
            }
        }
    }
}
