/*
 * Feeds a swipeable full-size photo pager for a location from a list of PhotoModel. ItemCount
 * reports a huge count so the pager can keep scrolling, and OnBindViewHolder folds each position
 * back onto the list by modulo. Binding hands the holder either the download URL or, when that is
 * empty, the base64 thumbnail. The holder's property setters then start a Glide load into its
 * PhotoView behind a spinning placeholder. Items must be assigned before the adapter is bound,
 * because both ItemCount and binding read it.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Load.Model;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using GitHub.ChrisBanes.PhotoViewLib;
using Selnoren.Core.Models;
using Selnoren.Core.ViewModels.Main.Location;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using IRequestListener = Bumptech.Glide.Request.IRequestListener;
using RecyclerViewHolder = AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder;
using Android.Widget;

namespace Selnoren.Droid.Shared.Adapters.Recycler
{
    public class BigPhotoAdapter : RecyclerView.Adapter
    {
        private readonly LocationMapViewModel _locationMapViewModel;

        public BigPhotoAdapter(LocationMapViewModel locationMapViewModel)
        {
            _locationMapViewModel = locationMapViewModel;
        }

        public override void OnBindViewHolder(RecyclerViewHolder holder, int position)
        {
            // Positions run up to int.MaxValue, so the modulo maps each one back onto a real
            // photo; with seven photos, position 15 shows photo 1. An empty list has no pages to
            // bind.
            var index = position % Items.Count;

            var cell = (ViewHolder)holder;

            // A missing or empty DownloadUrl switches to the embedded base64 thumbnail. The two
            // setters load in different ways, so exactly one of them is called per bind.
            if (string.IsNullOrEmpty(Items[index].DownloadUrl)) cell.Base64 = Items[index].Thumbnail;
            else cell.Url = Items[index].DownloadUrl;
        }

        public override RecyclerViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each holder receives the view model given to the adapter. The layout is inflated
            // without attaching because RecyclerView adds it itself.
            return new ViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_bigphoto, parent, false), _locationMapViewModel);
        }

        public List<PhotoModel> Items { get; set; }

        /// <summary>
        /// When true, ItemCount is 1 whatever the list size, so only position 0, the first photo,
        /// is shown.
        /// </summary>
        public bool IsSingle { get; set; }

        /// <summary>
        /// IsSingle or a one-photo list gives a single page so no wrap-around swiping happens; an
        /// empty list gives no pages; any other count reports int.MaxValue.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (IsSingle) return 1;

                return Items.Count <= 1 ? Items.Count : int.MaxValue;
            }
        }

        /// <summary>
        /// Url and Base64 are write-only triggers: their getters always return null, and each
        /// assignment starts a new image load.
        /// </summary>
        private class ViewHolder : RecyclerViewHolder, IRequestListener
        {
            private readonly LocationMapViewModel _locationMapViewModel;

            private PhotoView _photoView;

            public string Url
            {
                get => null;
                set
                {
                    try
                    {
                        // A layout without pvPhoto leaves the holder inert instead of failing on
                        // every bind.
                        if (_photoView == null) return;

                        // The progress drawable serves as Glide's placeholder and is started so it
                        // spins until the image replaces it.
                        var progress = new AndroidX.SwipeRefreshLayout.Widget.CircularProgressDrawable(ItemView.Context)
                        {
                            CenterRadius = 120f, StrokeWidth = 15f
                        };

                        progress.SetColorSchemeColors((int)ItemView.Context.GetColorCompat(Resource.Color.primaryColor));

                        progress.Start();

                        var model = new GlideUrl(value);

                        Glide.With(ItemView.Context).Load(model).Placeholder(progress).Into(_photoView);
                    }
                    catch (Exception e)
                    {
                        // Load errors are only written to the console, so one bad photo does not
                        // interrupt binding while the pager scrolls.
                        Console.WriteLine(e);
                    }
                }
            }

            public string Base64
            {
                get => null;
                set
                {
                    try
                    {
                        if (_photoView == null) return;

                        var progress = new AndroidX.SwipeRefreshLayout.Widget.CircularProgressDrawable(ItemView.Context)
                        {
                            CenterRadius = 120f, StrokeWidth = 15f
                        };

                        progress.SetColorSchemeColors((int)ItemView.Context.GetColorCompat(Resource.Color.primaryColor));

                        progress.Start();

                        // Malformed base64 throws FormatException here. The catch below handles
                        // it, and the view gets no new image.
                        var bytes = Convert.FromBase64String(value);

                        // AsBitmap decodes the raw bytes. The cast selects the ImageView overload
                        // of Into, since PhotoView derives from ImageView.
                        Glide.With(ItemView.Context).AsBitmap().Load(bytes).Placeholder(progress).Into((ImageView)_photoView);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
            }

            public ViewHolder(View itemView, LocationMapViewModel locationMapViewModel) : base(itemView)
            {
                _locationMapViewModel = locationMapViewModel;

                _photoView = ItemView.FindViewById<PhotoView>(Resource.Id.pvPhoto);
            }

            public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
            {
                return true;
            }

            public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, Bumptech.Glide.Load.DataSource p3,
                bool p4)
            {
                return true;
            }
        }
    }
}
